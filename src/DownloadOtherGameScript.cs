/*
 * Shows three promo images for other games, hides those already clicked, and opens each one's link
 * when its button is pressed. Click state lives in PlayerPrefs under downloadOtherGameStatus1 to
 * 3, written on click and read in Start; images and links come from static fields on ReadXML. Each
 * time the panel is enabled, every visible image gets a sprite built from the matching texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class DownloadOtherGameScript : MonoBehaviour {
	/// <summary>
	/// Index 0 to 2 matches status key 1 to 3 and button number 0 to 2; the loops read exactly
	/// three entries.
	/// </summary>
	public Image[] showDownloadOtherGamesImage=new Image[3];
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetInt("downloadOtherGameStatus1")==1)
		{
			showDownloadOtherGamesImage[0].gameObject.SetActive(false);
		}
		if(PlayerPrefs.GetInt ("downloadOtherGameStatus2")==1)
		{
			showDownloadOtherGamesImage[1].gameObject.SetActive(false);
		}
		if(PlayerPrefs.GetInt ("downloadOtherGameStatus3")==1)
		{
			showDownloadOtherGamesImage[2].gameObject.SetActive(false);
		}
	}

	void OnEnable()
	{
		for(int i=0;i<3;i++)
		{
			// OnEnable runs before Start on the first activation, so images that Start is about to
			// hide can still get a sprite here that once.
			if(showDownloadOtherGamesImage[i].gameObject.activeInHierarchy)
			{
				// Reuses the current sprite's rect and pivot for the downloaded texture; the pivot is read in
				// pixels and handed back as a fraction of the rect.
				showDownloadOtherGamesImage[i].sprite=Sprite.Create(ReadXML.imgDownloadOtherGame[i],showDownloadOtherGamesImage[i].sprite.rect,new Vector2(showDownloadOtherGamesImage[i].sprite.pivot.x/showDownloadOtherGamesImage[i].sprite.rect.width,showDownloadOtherGamesImage[i].sprite.pivot.y/showDownloadOtherGamesImage[i].sprite.rect.height));
			}
		}
	}
	public void onBtnClick(int btnNo)
	{
		switch(btnNo)
		{
		case 0:
			// An empty link leaves the image, its saved flag and this panel unchanged.
			if(ReadXML.downloadOtherGameImage1_Link!=string.Empty)
			{
				Application.OpenURL (ReadXML.downloadOtherGameImage1_Link);
				showDownloadOtherGamesImage [0].gameObject.SetActive (false);
				PlayerPrefs.SetInt ("downloadOtherGameStatus1", 1);
				gameObject.SetActive (false);
			}
			break;
		case 1:
			if(ReadXML.downloadOtherGameImage2_Link!=string.Empty)
			{
				Application.OpenURL (ReadXML.downloadOtherGameImage2_Link);
				showDownloadOtherGamesImage [1].gameObject.SetActive (false);
				PlayerPrefs.SetInt ("downloadOtherGameStatus2", 1);
				gameObject.SetActive (false);
			}
			break;
		case 2:
			if(ReadXML.downloadOtherGameImage3_Link!=string.Empty)
			{
				Application.OpenURL (ReadXML.downloadOtherGameImage3_Link);
				showDownloadOtherGamesImage [2].gameObject.SetActive (false);
				PlayerPrefs.SetInt ("downloadOtherGameStatus3", 1);
				gameObject.SetActive (false);
			}
			break;
		}
	}

}
