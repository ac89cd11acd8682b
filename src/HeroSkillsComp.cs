/*
 * Builds four skill slots for a hero by cloning the SkillInfoComp template, which Start hides.
 * Lock choices stay in lockedInfo across rebuilds and come back through OnLockCheckboxChange.
 * RefreshCheckbox then limits how many slots can still be locked. StudyBook gathers the locked
 * skills and may ask for a diamond cost. RequestServer sends the study request, then rebuilds the
 * slots and tells the book list when the reply arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common;
using System;
using Common.Linq;

public class HeroSkillsComp : MonoBehaviour
{
		#region components
		public bool HasLockCheckbox;
		public bool CanClickEmpty;
		public SkillBooksList BooksListPanel;
		public GameObject SkillInfoComp;
		public bool DispSelectedBg = true;
		#endregion
		
		#region member variables
		/// <summary>
		/// One flag per slot index 0 to 3. It is kept across RefreshVal, so locks survive a
		/// rebuild.
		/// </summary>
		private bool[] lockedInfo = new bool[4];
		GameObject firstGo;
		private IList<SkillInfoComp> skillsList = new List<SkillInfoComp>();
		public Vector3 origentPos = new Vector3(-200,0,0);
		public int offX = 117;
		#endregion
		
		#region properties
		#endregion
		
		// Use this for initialization
		void Start ()
		{
			SkillInfoComp.SetActive(false);
		}
		
		// Update is called once per frame
		void Update ()
		{
		}
		
	  /// <summary>
	  /// Destroys the clones from the previous RefreshVal before new ones are made.
	  /// </summary>
	  private void Clear() {
		foreach(var one in skillsList) {
			one.gameObject.SetActive(false);
			NGUITools.DestroyImmediate(one.gameObject);
		}
		skillsList.Clear();
	  }
		
			
		/// <summary>
		/// With no hero given, the page's current hero is used.
		/// </summary>
		public void RefreshVal (DataObj.HeroObj hObj = null)
		{
				Clear();
				if (hObj == null) {
						hObj = GlobalData.Player.HeroInfo.HeroDic [MyArrayPage.Instance.CurrHeroKey];
				}
				IList<DataObj.SkillObj> skillList = hObj.Skills;
				for (int i=0; i<4; ++i) {
					GameObject go = Instantiate (SkillInfoComp) as GameObject;
					go.transform.parent = transform;
					go.SetActive(true);
					go.transform.localScale = Vector3.one;
					// Slots are laid out left to right. With the defaults, slot 2 sits at x = -200
					// + 117 * 2 = 34.
					go.transform.localPosition = new Vector3(origentPos.x + offX * i, origentPos.y, origentPos.z);
					if(i == 0) {
						firstGo = go;
					}
					SkillInfoComp comp = go.GetComponent<SkillInfoComp>();
					comp.HasCheckbox = HasLockCheckbox;
					comp.CanClickEmpty = CanClickEmpty;
					comp.Idx = i;
					comp.Locked = lockedInfo[i];
					SelectedComp selectedComp = go.GetComponent<SelectedComp>();
					selectedComp.DispSelectedBg = DispSelectedBg;
					skillsList.Add(comp);
						// Slots beyond the hero's skill count stay without SkillInfo, so they stay
						// empty.
						if (i >= skillList.Count) {
								continue;
						}
					comp.SkillInfo = skillList [i];
				}

			RefreshCheckbox();

			// firstGo is the slot just made at index 0, so after a rebuild the first slot is
			// selected and reported upward.
			if(firstGo != null) {
			SendMessageUpwards("OnSkillGoSelected", firstGo, SendMessageOptions.DontRequireReceiver);
			SelectedComp comp = firstGo.GetComponent<SelectedComp>();
			comp.IsSelected = true;
			}
			
			UIGrid grid = gameObject.GetComponent<UIGrid>();
			if(grid != null) { grid.Reposition(); };
				
		}

		private void OnLockCheckboxChange(SkillInfoComp comp) 
		{
			int idx = comp.Idx;
			bool locked = comp.Locked;
			lockedInfo[idx] = locked;
			RefreshCheckbox();
		}

		private void RefreshCheckbox() 
		{
			int lockedCount = lockedInfo.Count(locked => locked);
			// Once three locks are set, empty or unlocked slots lose their checkbox, so no fourth
			// slot can be locked. For example, locks {true, true, true, false} hide slot 3's
			// checkbox. Dropping below three gives every slot HasLockCheckbox again.
			if(lockedCount >= 3) 
			{
				foreach(var one in skillsList) {
					if(one.IsEmpty ||!one.Locked) {
						one.HasCheckbox = false;
					}
				}
			} else {
				foreach(var one in skillsList) {
					one.HasCheckbox = HasLockCheckbox;
				}
			}
		}
		
		public void StudyBook(string bookKey) 
		{
			IList<DataObj.SkillObj> lockedSkillList = new List<DataObj.SkillObj>();
			foreach(var one in skillsList) {
				if(one.IsEmpty == false && one.Locked) {
					lockedSkillList.Add(one.SkillInfo);
				}
						
			}
			bool isNewSkill = IsNewSkill(bookKey);
			// Upgrading a skill the hero already has skips the cost prompt but still sends the
			// locked list.
			if(isNewSkill == false) {
				RequestServer(bookKey, lockedSkillList);
				return;
			}
			if(lockedSkillList.Count > 0) 
			{
				
					// The cost comes from config, keyed by the number of locked skills. For
					// example, two locks read "main/lockSkillCost/2".
					int cost = ConfigUtil.GetConfig<int>("main/lockSkillCost/" + lockedSkillList.Count);
					string popupMsg = string.Format("您锁定了{0}个技能, 需要花费{1}个钻石, 是否继续?", lockedSkillList.Count, cost);
					MessageBox.PopupConfirmableMessage(popupMsg,(MessageBox.ButtonType button) =>
					{
						if(button ==  MessageBox.ButtonType.Confirm) {
							// The balance is checked again after confirming, before any request is
							// made.
							if(GlobalData.Player.CoinAll < cost) {
								MessageBox.PopupMessage("您的钻石不足");
								return;
							}
							RequestServer(bookKey, lockedSkillList);
						}
					}, null, null);
								// Sent when the prompt opens, before the player answers.
								DataTracking.SendBtnClickEvent("锁定技能_" + lockedSkillList.Count, TrackingModule.英雄);
			}  else {
				RequestServer(bookKey, lockedSkillList);
								DataTracking.SendBtnClickEvent("锁定技能_" + 0, TrackingModule.英雄);
			}

		}
		
		void RequestServer(string bookKey, IList<DataObj.SkillObj> lockedSkillList) {
				Waiting.Display(-1);
			// Saved before the request so the spend can be worked out from the balance after the
			// reply.
			int lastCoin = GlobalData.Player.CoinAll;
			DataObj.HeroObj heroObj = GlobalData.Player.HeroInfo.HeroDic[MyArrayPage.Instance.CurrHeroKey];
			string studyPreName = "学习";
			// Decided before the request, so the message shows whether the hero had the skill
			// before studying.
			if(IsNewSkill(bookKey) == false) {
				studyPreName = "升级";
			}
						RemoteClient.Instance.StudySkill (bookKey, heroObj, lockedSkillList, (RemoteService.RemoteServiceResponseResult result) => 
			{
				if(result.IsSuccess) 
				{
					// The slots are rebuilt on any successful reply, even when the result flag is
					// false.
					RefreshVal(null);
					IDictionary retDict = (IDictionary)result.Data;
					bool ok = retDict.GetValue<bool>("result");
					if(ok == true) 
					{
						MessageBox.PopupMessage(studyPreName + "成功");
						if(lastCoin > GlobalData.Player.CoinAll) {
							// The amount passed is the old balance minus the new one, e.g. 100 - 80
							// gives 20.
							DataTracking.PurchaseItem(DataTracking.TrackingItem.SkillStudy, 1, lastCoin - GlobalData.Player.CoinAll);
						}
						
					} else
					{
						MessageBox.PopupMessage(studyPreName + "失败");
					}
				}
				
				// Runs on every reply, so the waiting overlay is always removed and the book list
				// always hears StudyComplete.
				RefreshList();
				Waiting.RemoveAll();
			});
		}
	
			void RefreshList() {
				if(BooksListPanel != null) {
					BooksListPanel.SendMessage("StudyComplete");
				}
			}
			
			/// <summary>
			/// Looks up the book's referId in config and counts the book as new when the hero lacks
			/// that skill.
			/// </summary>
			bool IsNewSkill(string bookKey) {
			DataObj.HeroObj heroObj = GlobalData.Player.HeroInfo.HeroDic [MyArrayPage.Instance.CurrHeroKey];
			int skillReferId = ConfigUtil.GetConfig<int>("item/" + bookKey + "/referId");
			return heroObj.HasSkill(skillReferId) == false;
		}
		
}
