/*
 * Shows the current hero's detail panel. RefreshVal reads the hero selected on MyArrayPage and
 * fills the portrait, star count, level, name, experience bar and stat labels. The portrait loads
 * from an asset bundle. Once loading completes, its callback moves and scales ImgOffsetGo using
 * the hero's stored offset. Clicking the panel opens the full hero detail window for the same
 * hero.
 */
using UnityEngine;
using System.Collections;
using Common;
using UI.HeroDetail;
using MyArray;
namespace MyArray
{
		public class HeroDataComp : MonoBehaviour
		{
		#region components
		
				public AssetBundleTexture AbTexture;
				public StarComp Star;
				public UILabel LabelLevel;
				public UILabel LabelName;
				public UISlider SliderExp;
				public UILabel LabelExp;
				public UILabel LabelStrength;
				public UILabel LabelAgility;
				public UILabel LabelStamina;
				public UILabel LabelIntelligence;
				public UILabel LabelAttack;
				public UILabel LabelDefence;
				public UILabel LabelHp;
				public UILabel LabelBattlePower;
				public GameObject ImgOffsetGo;
		#endregion
		
		#region member variables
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
		
		public void RefreshVal ()
				{
						DataObj.HeroObj hinfo = GlobalData.Player.HeroInfo.HeroDic [MyArrayPage.Instance.CurrHeroKey];

						
						AbTexture.AssetBundleName = hinfo.AbHeroFull;
						// Set before ShowImg so it is in place for that load. It returns without
						// changes if the component or ImgOffsetGo has been destroyed or is
						// inactive.
						AbTexture.onLoadComplete = delegate() {			
							if(this==null||base.gameObject==null||base.gameObject.activeInHierarchy==false||ImgOffsetGo == null||ImgOffsetGo.activeInHierarchy==false ) {				
							return;
							}
								IDictionary dictOffset1 = hinfo.FullImgOffset1 ;				
								float posX = dictOffset1.GetValue<float>("x");			
								float posY = dictOffset1.GetValue<float>("y");			
								// "s" is used for both X and Y scale. Z scale stays 1.
								float scale = dictOffset1.GetValue<float>("s");			
								ImgOffsetGo.transform.localPosition = new Vector3(posX,posY,ImgOffsetGo.transform.localPosition.z);			
								ImgOffsetGo.transform.localScale = new Vector3(scale,scale,1f);		
						};
						Vector3 imgPos = ImgOffsetGo.transform.localPosition ;		
						Vector3 imgScale = ImgOffsetGo.transform.localScale ;		
						// Undoes the current position and scale. For example, position (50, 20)
						// with scale 2 gives an offset of (-25, -10).
						Vector3 imgOffset = new Vector3(-imgPos.x/imgScale.x,-imgPos.y/imgScale.y);		
						AbTexture.ShowImg(imgOffset);		
						Star.StarNum = hinfo.Quality;
						LabelLevel.text = string.Format ("Lv{0}", hinfo.Level);
						LabelName.text = string.Format ("{0}", hinfo.HeroName);
						RefreshExpSlider (hinfo);
						LabelStrength.text = hinfo.Strength.ToString ();
						LabelAgility.text = hinfo.Agile.ToString ();
						LabelStamina.text = hinfo.Stamina.ToString ();
						LabelIntelligence.text = hinfo.Intelligence.ToString ();
						LabelAttack.text = hinfo.Atk.ToString ();
						LabelDefence.text = hinfo.Def.ToString ();
						LabelHp.text = hinfo.Hp.ToString ();
						LabelBattlePower.text = hinfo.BattlePower.ToString ();
				}
		
		/// <summary>
		/// The map's keys are level numbers as strings. A level equal to or above the map's entry
		/// count counts as max level: the bar is full and the label shows the max-level text.
		/// </summary>
		private void RefreshExpSlider (DataObj.HeroObj hObj)
				{
						IDictionary map = ConfigUtil.GetConfig<IDictionary> ("main/heroLvlExpMap");
						if (hObj.Level >= map.Count) {
								SliderExp.sliderValue = 1;
								LabelExp.text = "满级";
								return;
						}
						int currLvExp = map.GetValue<int> (hObj.Level.ToString ());
						int nextLvExp = map.GetValue<int> ((hObj.Level +1).ToString ());
						// The float cast keeps the division from truncating to zero. For example,
						// exp 150 between 100 and 300 gives 50 / 200 = 0.25, and the label reads
						// "150/300".
						SliderExp.sliderValue = (hObj.Exp - currLvExp) / ((float)(nextLvExp - currLvExp));
						LabelExp.text = hObj.Exp + "/" + nextLvExp;
				}
		
		private void OnClick ()
				{
						DataObj.HeroObj heroObj = GlobalData.Player.HeroInfo.HeroDic [MyArrayPage.Instance.CurrHeroKey];
						HeroDetailMainController.DisplayHeroDetail (heroObj, delegate() {
								GameLog.Log("window closed");
						});
				}
		}
}
