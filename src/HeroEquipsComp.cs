/*
 * Fills the equipment slots for the hero the page has selected. RefreshVal pairs the slots in the
 * Equips array, in order, with the category letters "h", "a", "d", "b", "t" and "f". It gives each
 * slot the hero's equipment for that category.
 */
using UnityEngine;
using Common;

public class HeroEquipsComp : MonoBehaviour
{
		
		#region components
		
		public EquipInfo[] Equips;
	
		#endregion
		
		#region member variables
		
		#endregion
		
		#region properties
		#endregion
		
		// Use this for initialization
		void Start ()
		{
				RefreshVal ();
		}
		
		// Update is called once per frame
		void Update ()
		{
		}
		
		/// <summary>
		/// Indexes Equips 0 to 5, so the array needs at least six elements.
		/// </summary>
		public void RefreshVal ()
		{
			DataObj.HeroObj heroInfo = GlobalData.Player.HeroInfo.HeroDic [MyArrayPage.Instance.CurrHeroKey];
				Equips [0].Category = "h";
				Equips [0].EquipDataInfo = heroInfo.GetEquipObjByCat ("h");
				Equips [1].Category = "a";
				Equips [1].EquipDataInfo = heroInfo.GetEquipObjByCat ("a");
				Equips [2].Category = "d";
				Equips [2].EquipDataInfo = heroInfo.GetEquipObjByCat ("d");
				Equips [3].Category = "b";
				Equips [3].EquipDataInfo = heroInfo.GetEquipObjByCat ("b");
				Equips [4].Category = "t";
				Equips [4].EquipDataInfo = heroInfo.GetEquipObjByCat ("t");
				Equips [5].Category = "f";
				Equips [5].EquipDataInfo = heroInfo.GetEquipObjByCat ("f");

		}
		
	
}
