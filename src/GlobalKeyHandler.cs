/*
 * Defines a component with no members, so attaching it runs nothing.
 */
using UnityEngine;

public class GlobalKeyHandler : MonoBehaviour {


}
