/*
 * Fills a level's detail card from the player's LevelInfo and the level table row. It shows the
 * best score, star icons up to the count from SetStarsAndReturn, and the three star thresholds. It
 * also shows the first comma-separated special achievement, with its sign visible when m_IsEatGem
 * is set.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{ 
	public class Achievement : MonoBehaviour 
	{
		[SerializeField] private Text m_BestScore;
		[SerializeField] private Text m_StarsTitle;
		[SerializeField] private Image[] m_StarsImgs;
		[SerializeField] private Text[] m_StarsScoreTexts;
		[SerializeField] private Transform[] m_SpecialFrames;
		[SerializeField] private Image[] m_SignImages;

		[SerializeField] private Text[] m_SpecialTexts;

		public void UpdateThisUI(LevelInfo info, TDLevelList TDlist)
		{
			m_BestScore.text = "Best Record: " + info.GetScore();
			m_StarsTitle.text = "Score Challenges";

			// The star count comes from SetStarsAndReturn, given the current score. Images below
			// that index are shown and the rest hidden, so with 2 stars and three images only the
			// first two appear.
			int starcount = info.SetStarsAndReturn( info.GetScore());
			for (int i = 0; i < m_StarsImgs.Length; i++)
			{
				if (i < starcount)
				{
					m_StarsImgs[i].gameObject.SetActive(true);
				}
				else
				{
					m_StarsImgs[i].gameObject.SetActive(false);
				}
			}

			m_StarsScoreTexts[0].text = TDlist.star1.ToString();
			m_StarsScoreTexts[1].text = TDlist.star2.ToString();
			m_StarsScoreTexts[2].text = TDlist.star3.ToString();

			string[] specials = TDlist.specialAchievement.Split(',');


			for (int i = 0; i < m_SpecialFrames.Length; i++)
			{
				m_SpecialFrames[i].gameObject.SetActive(false);
			}

			for (int i = 0; i < 1; i++)
			{
				m_SpecialFrames[i].gameObject.SetActive(true);
				m_SpecialTexts[i].text = specials[i];
				m_SignImages[i].gameObject.SetActive(info.m_IsEatGem);
			}
		}
	}

}
