/*
 * Drives the Google Play Games buttons and the shadow quality toggle. Update shows either login or
 * the logout, leaderboard and achievement buttons, according to GooglePlayGameServices.isLoginOk.
 * It does nothing once DisableButtons has hidden them all, which GameManager does while a round is
 * played and undoes with EnableButtons on a loss. The shadow choice is stored in the
 * Quality_Shadows preference and shown by the quality button's sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class GPGSCanvasUIManager : MonoBehaviour {

	public Button login;
	public Button logout;
	public Button leaderboards;
	public Button achievements;
	
	public Button quality;
	public Sprite shadowOnSprite;
	public Sprite shadowOffSprite;
	
	private bool disableButtons;
	private bool shadows = true;

	public void Login() {
		GooglePlayGameServices.Login();
	}

	public void Logout() {
		GooglePlayGameServices.Logout();
	}

	public void ShowLeaderboards() {
		GooglePlayGameServices.ShowLeaderboards();
	}

	public void ShowAchievements() {
		GooglePlayGameServices.ShowAchievements();
	}
	
	// Use this for initialization
	void Start () {
		
		UpdateQualityUI();
	}
	
	public void DisableButtons()
	{
		disableButtons = true;
		login.gameObject.SetActive(false);
		logout.gameObject.SetActive(false);
		leaderboards.gameObject.SetActive(false);
		achievements.gameObject.SetActive(false);
		quality.gameObject.SetActive(false);
	}
	public void EnableButtons()
	{
		disableButtons = false;
		login.gameObject.SetActive(true);
		logout.gameObject.SetActive(true);
		leaderboards.gameObject.SetActive(true);
		achievements.gameObject.SetActive(true);
		quality.gameObject.SetActive(true);
	}
	// Update is called once per frame
	void Update () {

		if(disableButtons)
			return;
		
		if (GooglePlayGameServices.isLoginOk) {
			login.gameObject.SetActive(false);
			logout.gameObject.SetActive(true);
			leaderboards.gameObject.SetActive(true);
			achievements.gameObject.SetActive(true);
		} else {
			login.gameObject.SetActive(true);
			logout.gameObject.SetActive(false);
			leaderboards.gameObject.SetActive(false);
			achievements.gameObject.SetActive(false);
		}	
	}
	
	void UpdateQualityUI()
	{
		
		// The preference defaults to 1 when unset, and any stored value other than 1 is rewritten
		// as 0, so it always ends as 0 or 1. Only the sprite is set here; in this class the
		// quality level itself changes only in ShadowsOn and ShadowsOff.
		int shadowsOn = PlayerPrefs.GetInt("Quality_Shadows", 1); //0 false//1 true
		if(shadowsOn == 1)
		{
			shadows = true;
			PlayerPrefs.SetInt("Quality_Shadows", 1);
		}
		else
		{
			shadows = false;
			PlayerPrefs.SetInt("Quality_Shadows", 0);
		}
		if(shadows)
			quality.image.sprite = shadowOnSprite;
		else
			quality.image.sprite = shadowOffSprite;
		
	}
	
	public void ShadowsOn()
	{
		shadows = true;
		PlayerPrefs.SetInt("Quality_Shadows", 1);
		
		QualitySettings.SetQualityLevel(2, false);

		UpdateQualityUI();
	}
	
	public void ShadowsOff()
	{
		shadows = false;
		PlayerPrefs.SetInt("Quality_Shadows", 0);
		
		QualitySettings.SetQualityLevel(0, false);

		UpdateQualityUI();
	}
	
	public void ShadowsToggle()
	{
		// The flipped flag picks the branch. ShadowsOn or ShadowsOff then sets the flag again,
		// along with the preference and quality level 2 or 0.
		shadows = !shadows;
		if (shadows)
			ShadowsOn();
		else
			ShadowsOff();
	}
	
}
