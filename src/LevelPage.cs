/*
 * Builds one page of level buttons for a group. SetData instantiates one LevelItem prefab per
 * anchor transform, then gives each item a row of the group's level list. SelectPanel later reads
 * the items back to stop their shine.
 */
using Ixberex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace SydaTia.Game
{ 
	public class LevelPage : IUListItemView 
	{
		[SerializeField] private Transform[] m_LevelCombineTrs;


		[SerializeField] private LevelItem m_LevelItemPrefebs;


		private LevelItem [] m_LevelCombine;
		private List<TDLevelList> m_List;

		int m_GroupID;

		public void SetData(int index)
		{

			m_GroupID = index;
			m_LevelCombine = new LevelItem[m_LevelCombineTrs.Length];
			CreateLevelItem();

			m_List = TDLevelListTable.GetListByGroup(index);

			SetItemData();
		}



		public void SetItemData()
		{

				// Item i takes row i + 1, so the group list needs one more row than there are
				// anchors; for example, item 0 gets row 1. The item at index 6 is drawn as the
				// special level.
				for (int i = 0; i < m_LevelCombine.Length; i++)
				{
					if (i == 6)
					{
						m_LevelCombine[i].SetData(m_List[i + 1], this, true);
					}
					else
					{
						m_LevelCombine[i].SetData(m_List[i + 1], this, false);
					}
				}

		}

		public void Init(int index)
		{
			SetData(index);
		}


		public LevelItem[] GetPageLevelItem()
		{
			return m_LevelCombine;
		}



		private void CreateLevelItem()
		{
			for (int i = 0; i < m_LevelCombineTrs.Length; i++)
			{
				GameObject obj = GameObject.Instantiate(m_LevelItemPrefebs.gameObject);
				obj.transform.SetParent(m_LevelCombineTrs[i]);
				obj.transform.position = m_LevelCombineTrs[i].position;
				obj.transform.localScale = Vector3.one;
				m_LevelCombine[i] = obj.GetComponent<LevelItem>();
			}
		}




		public LevelItem GetLevelItemByIndex(int index) 
		{
			return m_LevelCombine[index];
		}




	}

}
