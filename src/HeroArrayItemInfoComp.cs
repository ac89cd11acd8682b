/*
 * Shows one hero as a row in a selectable list. Assigning HeroKey looks the hero up in the
 * player's hero data, fills the name, battle power and stat labels and the portrait, and then sets
 * IsInArray from whether the key is in the battle list. A click flips IsInArray when IsEnabled is
 * true and reports the key to the ArrayHeroList on the parent object, which Start finds. IsEnabled
 * tints the row's sprites white or gray.
 */
using UnityEngine;

public class HeroArrayItemInfoComp : MonoBehaviour
{
		
		#region components
		public UICheckbox CheckboxArrayUpDown;
		public UISprite IconInArray;
		public UILabel LabelHeroName;
		public UILabel LabelBattlePower;
		public UILabel LabelAttack;
		public UILabel LabelStrength;
		public UILabel LabelAgility;
		public UILabel LabelDefence;
		public UILabel LabelStamina;
		public UILabel LabelIntelligence;
		public HeroImgInfoComp HeroImgInfo;
		#endregion
		
		#region member variables
		/// <summary>
		/// Found in Start on the parent GameObject, so OnClick needs Start to have run first.
		/// </summary>
		private ArrayHeroList ListContainer;
		private string heroKey;
		private bool isInArray;
		private bool isEnabled = true;
		#endregion
		
		#region properties
		public string HeroKey {
				get { return heroKey; }
				set {
						heroKey = value;
						InitData ();
				}		
		}
		
		/// <summary>
		/// Keeps the in-array icon and the checkbox in step with the stored flag.
		/// </summary>
		public bool IsInArray {
				get { return isInArray; }
				set {
						isInArray = value;
						IconInArray.gameObject.SetActive (isInArray);
						CheckboxArrayUpDown.isChecked = value;
				}
		}
		#endregion
		
		#region methods
	void Start ()
		{
				ListContainer = transform.parent.gameObject.GetComponent<ArrayHeroList> ();
	}
	
		void Update ()
		{
		
		}

	/// <summary>
	/// The lookup expects heroKey to be a key of HeroDic. IsInArray is set last, so the checkbox
	/// shows the saved battle list each time the key changes.
	/// </summary>
	void InitData ()
		{
				DataObj.HeroObj hinfo = Common.GlobalData.Player.HeroInfo.HeroDic [heroKey];
				LabelHeroName.text = string.Format ("Lv{0} {1}", hinfo.Level, Common.Constants.QualityColorDict [hinfo.Quality] + hinfo.HeroName);
				LabelBattlePower.text = string.Format ("战力: {0}", hinfo.BattlePower);
				LabelAttack.text = hinfo.Atk.ToString ();
				LabelStrength.text = hinfo.Strength.ToString ();
				LabelAgility.text = hinfo.Agile.ToString ();
				LabelDefence.text = hinfo.Def.ToString ();
				LabelStamina.text = hinfo.Stamina.ToString ();
				LabelIntelligence.text = hinfo.Intelligence.ToString ();
				HeroImgInfo.HeroInfo = hinfo;
				IsInArray = Common.GlobalData.Player.HeroInfo.BattleHeroList.Contains (heroKey);
	}
	
		void OnClick ()
		{
				// The dispatch and tracking below still run when disabled. The tracked text uses
				// IsInArray after the toggle.
				if (IsEnabled) {
						IsInArray = !IsInArray;
						ListContainer.SendMessage ("OnItemClicked", HeroKey);
				}
				Common.EventDespatcher.Instance.despatch ("gui_hero_updown_list", gameObject);
				Common.DataTracking.SendBtnClickEvent ("上阵_" + this.IsInArray, Common.TrackingModule.英雄);
		}
		
		void Awake ()
		{
		}

		public bool IsEnabled {
				get { return isEnabled; }
				set {
						isEnabled = value;
						// Sprites whose direct parent has a UICheckbox are skipped, so the
						// checkbox graphics keep their own colours.
						UISprite[] spList = gameObject.GetComponentsInChildren<UISprite> ();
						foreach (var one in spList) {
								if (one.transform.parent.GetComponent<UICheckbox> () != null) {
										continue;
								}
								// Setting color also sets alpha, so the old alpha is saved and put
								// back. This keeps each sprite's transparency.
								var alpha = one.alpha;
								if (value) {
										one.color = Color.white;
										one.alpha = alpha;
								} else {
										one.color = Color.gray;
										one.alpha = alpha;
								}
						}
				}
		}
	#endregion
}
