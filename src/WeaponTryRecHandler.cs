using UnityEngine;

/// <summary>
/// The weapon try/recommend dialog: fills its texts and icon and hands its buttons to the HUD.
/// </summary>
public class WeaponTryRecHandler : MonoBehaviour
{
	public TextMesh title;
	public TextMesh description;
	public GameObject icon;
	public GameObject tryButton;
	public GameObject recommendButton;

	private HudHandling hud;

	public void InitAllData(int oldType, int showType, int poolIndex, StoreItem item, HudHandling hud)
	{
		this.hud = hud;
		title.text = item.displayTitle;
		description.text = item.description;
		icon.renderer.material.mainTexture = oldType > 0 ? item.Icon : hud.weaponPoolTextures[poolIndex];
		tryButton.SetActive(showType == 1);
		recommendButton.SetActive(showType == 2);
	}

	public void Try()
	{
		hud.Try();
	}

	public void Recommend()
	{
		hud.Recommend();
	}

	public void CancelRecommend()
	{
		hud.CancelRecommend();
	}
}
