/*
 * Start hides all five pop-up canvases and frees the cursor. Each main button then greys out the
 * main buttons and shows one pop-up. Its OK or No button either restores the menu or loads a
 * scene: Level01 for the campaign, TestScene for survival.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour 
{
	public Canvas exitMenu;
	public Canvas aboutMenu;
	public Canvas copyrightMenu;
	public Canvas campaignMenu;
	public Canvas survivalMenu;
	public Button playCampaignText;
	public Button playText;
	public Button aboutText;
	public Button exitText;
	public Button copyrightText;

	void Start () 
	{
		exitMenu = exitMenu.GetComponent<Canvas>();
		aboutMenu = aboutMenu.GetComponent<Canvas>();
		copyrightMenu = copyrightMenu.GetComponent<Canvas>();
		campaignMenu = campaignMenu.GetComponent<Canvas>();
		survivalMenu = survivalMenu.GetComponent<Canvas>();
		playCampaignText = playCampaignText.GetComponent<Button>();
		playText = playText.GetComponent<Button>();
		aboutText = aboutText.GetComponent<Button>();
		exitText = exitText.GetComponent<Button>();
		copyrightText = copyrightText.GetComponent<Button>();
		exitMenu.enabled = false;
		aboutMenu.enabled = false;
		copyrightMenu.enabled = false;
		campaignMenu.enabled = false;
		survivalMenu.enabled = false;
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
		// GameOverMenu's OK loads this scene while GameState's game-over pause still has the time
		// scale at zero, so it is reset here.
		Time.timeScale = 1;
	}
	
	void Update () 
	{
		// playText.interactable tells whether a pop-up is open. With none open, Escape shows the
		// exit prompt; otherwise it closes every pop-up.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (playText.interactable) {
				ExitPressed();
			} else {
				EnableMainMenu();
			}
		}
	}

	private void DisableMainMenu() {
		playText.interactable = false;
		playCampaignText.interactable = false;
		aboutText.interactable = false;
		exitText.interactable = false;
	}

	/// <summary>
	/// Closing all five canvases, not only the open one, lets this one method serve every OK, No
	/// and Escape path.
	/// </summary>
	private void EnableMainMenu() {
		exitMenu.enabled = false;
		aboutMenu.enabled = false;
		copyrightMenu.enabled = false;
		campaignMenu.enabled = false;
		survivalMenu.enabled = false;
		playText.interactable = true;
		playCampaignText.interactable = true;
		aboutText.interactable = true;
		exitText.interactable = true;
	}

	public void ExitPressed() {
		DisableMainMenu();
		exitMenu.enabled = true;
	}
	public void NoPressed () 
	{
		EnableMainMenu();
	}
	public void YesPressed () 
	{
		// Application.Quit has no effect when running inside the Unity editor.
		Application.Quit ();
	}
	public void PlayPressed() 
	{
		DisableMainMenu();
		survivalMenu.enabled = true;
	}
	public void SurvivalOkPressed() 
	{
		SceneManager.LoadScene("TestScene");
	}
	public void AboutPressed() 
	{
		DisableMainMenu();
		aboutMenu.enabled = true;
	}
	public void AboutOkPressed() 
	{
		EnableMainMenu();
	}

	public void CopyrightPressed() 
	{
		DisableMainMenu();
		copyrightMenu.enabled = true;
	}
	public void CopyrightOkPressed() 
	{
		EnableMainMenu();
	}
	
	public void PlayCampaignPressed() 
	{
		DisableMainMenu();
		campaignMenu.enabled = true;
	}
	public void CampaignOkPressed() 
	{
		SceneManager.LoadScene("Level01");
	}
}
