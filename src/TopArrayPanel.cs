/*
 * Controls the top bar of the lineup screen. Each time the panel is enabled it returns to
 * DefaultPage and gives the player's battle hero list to ArrayPanel and SFXComp. Setting PageType
 * stores the mode and shows either the modify button or the save button.
 */
using UnityEngine;
using System.Collections;

public class TopArrayPanel : MonoBehaviour
{
		public enum DisplayType
		{
			DefaultPage
			,ModifyPage
		}
		
		
	#region components
	public UIButton BtnToModifyArray;
	public UIButton BtnToSaveArray;
	public CurrentArrayPanel ArrayPanel;
	public SFX SFXComp;
	#endregion
	
	#region member variables
		DisplayType _type;
	#endregion
	
	#region properties
	#endregion
	
	// Use this for initialization
	void Start ()
		{
	}
	
	// Update is called once per frame
	void Update ()
		{
	}

		void OnEnable ()
		{
			InitVal ();
		}

		void InitVal ()
		{
			PageType = DisplayType.DefaultPage;
			ArrayPanel.HeroKeys = Common.GlobalData.Player.HeroInfo.BattleHeroList;
			SFXComp.ArrayList =  Common.GlobalData.Player.HeroInfo.BattleHeroList;
		}
		
		/// <summary>
		/// Only a setter exists. The null checks let either button be left unassigned.
		/// </summary>
		public DisplayType PageType {
			set{
				_type = value;
				switch (value) {
				case DisplayType.DefaultPage:
					if(BtnToModifyArray != null)
					NGUITools.SetActive(BtnToModifyArray.gameObject,true);
					if(BtnToSaveArray != null)
					NGUITools.SetActive(BtnToSaveArray.gameObject,false);
					break;
				case DisplayType.ModifyPage:
						
					if(BtnToModifyArray != null)
					NGUITools.SetActive(BtnToModifyArray.gameObject,false);
					if(BtnToSaveArray != null)
					NGUITools.SetActive(BtnToSaveArray.gameObject,true);
					break;
				}		
			}
		}
}
