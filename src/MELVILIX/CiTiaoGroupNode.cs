/*
 * Drives a row of up to five CiTiaoIconNode icons, created lazily under fixed buff slots and
 * cached by index 0 to 4. The other methods act only on icons already created through GetNode or
 * the ciTiao properties, so those must be read first. SetActive dims icons whose index is absent
 * and colours the arrows between slots, and SetSelect marks one icon. The two SetOn methods
 * forward the icon's index to the click and press callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace MELVILIX
{
	public class CiTiaoGroupNode : DYBaseResUI
	{
		/// <summary>
		/// Alpha given to icon layers whose index is not in the active list; active ones get 1.
		/// </summary>
		const float _InactiveAlphaA = 0.47f;
		private readonly Dictionary<int, CiTiaoIconNode> _ciTiaoDic = new Dictionary<int, CiTiaoIconNode>();
		public CiTiaoIconNode ciTiao_1 => GetNode(0);
		public CiTiaoIconNode ciTiao_2 => GetNode(1);
		public CiTiaoIconNode ciTiao_3 => GetNode(2);
		public CiTiaoIconNode ciTiao_4 => GetNode(3);

		public CiTiaoIconNode ciTiao_extern => GetNode(4);

		Color _arrowLight => DYColorUtil.GetColor("#6778CC");
		Color _arrowDark => DYColorUtil.GetColor("#A2B2E7");

		/// <summary>
		/// Indexes 0 to 3 map to buff_1 through buff_4, and 4 maps to Buff_5. Any other index
		/// yields null and is not cached, so a later call tries again. A new icon is moved to first
		/// sibling, so it draws behind its slot's other children.
		/// </summary>
		public CiTiaoIconNode GetNode(int index)
		{
			if (!_ciTiaoDic.TryGetValue(index, out var ciTiaoIconNode))
			{
				RectTransform target = null;
				switch (index)
				{
					case 0:
						target = m_buff_1.rectTransform;
						break;
					case 1:
						target = m_buff_2.rectTransform;
						break;
					case 2:
						target = m_buff_3.rectTransform;
						break;
					case 3:
						target = m_buff_4.rectTransform;
						break;
					case 4:
						target = m_Buff_5.rectTransform;
						break;
				}

				if (target != null)
				{
					ciTiaoIconNode = ResId.GetCiTiaoIconNode(target);
					ciTiaoIconNode.transform.SetAsFirstSibling();
					_ciTiaoDic.Add(index, ciTiaoIconNode);
				}
			}

			return ciTiaoIconNode;
		}

		/// <summary>
		/// Passing an index no icon has, such as -1, clears the mark on every created icon.
		/// </summary>
		public void SetSelect(int index)
		{
			foreach (var kv in _ciTiaoDic)
			{
				var cur = kv.Key;
				kv.Value.select.SetActive(cur == index);
			}
		}

		/// <summary>
		/// For example, with ciTiaoIndexList {0, 2}, icons 1 and 3 fade to 0.47. Arrows 1 and 2
		/// (both keyed to index 0) and arrow 4 (keyed to index 2) are light, while arrow 3 (keyed
		/// to index 1) is dark.
		/// </summary>
		public void SetActive(CiTiaoGroup ciTiaoGroup, List<int> ciTiaoIndexList)
		{
			foreach (var kv in _ciTiaoDic)
			{
				var cur = kv.Key;
				var go = kv.Value;
				var active = ciTiaoIndexList.Contains(cur);
				go.bg.SetAlphaA(active ? 1f : _InactiveAlphaA);
				go.bg_inc.SetAlphaA(active ? 1f : _InactiveAlphaA);
				go.bg_extern.SetAlphaA(active ? 1f : _InactiveAlphaA);
				go.icon_buff.SetAlphaA(active ? 1f : _InactiveAlphaA);
			}

			bool act_1 = ciTiaoIndexList.Contains(0);
			bool act_2 = ciTiaoIndexList.Contains(1);
			bool act_3 = ciTiaoIndexList.Contains(2);
			bool act_4 = ciTiaoIndexList.Contains(3);

			m_img_arrow1.SetColor(act_1 ? _arrowLight : _arrowDark);
			m_img_arrow2.SetColor(act_1 ? _arrowLight : _arrowDark);
			m_img_arrow3.SetColor(act_2 ? _arrowLight : _arrowDark);
			m_img_arrow4.SetColor(act_3 ? _arrowLight : _arrowDark);

			// The fifth arrow follows index 3 and is shown only when the group has a fifth entry
			// at index 4.
			if (ciTiaoGroup.GetCiTiao(4) != null)
			{
				m_img_arrow5.SetActive(true);
				m_img_arrow5.SetColor(act_4 ? _arrowLight : _arrowDark);
			}
			else
			{
				m_img_arrow5.SetActive(false);
			}
		}

		/// <summary>
		/// Each foreach iteration has its own kv, so every callback gets its own index; icons
		/// created after this call get no handler.
		/// </summary>
		public void SetOnClickCiTiao(UnityAction<int> action)
		{
			foreach (var kv in _ciTiaoDic)
			{
				kv.Value.SetOnClick(() =>
				{
					action?.Invoke(kv.Key);
				});
			}
		}

		/// <summary>
		/// Press start reports the pressed icon's index, while press end reports none.
		/// </summary>
		public void SetOnPressCiTiao(System.Action<int> onStart, System.Action onEnd)
		{
			foreach (var kv in _ciTiaoDic)
			{
				kv.Value.SetPress(() =>
				{
					onStart?.Invoke(kv.Key);
				}, () =>
				{
					onEnd?.Invoke();
				});
			}
		}

		#region auto generate
		[SerializeField] RectTransform_Container m_BuffTips;
		[SerializeField] RectTransform_Image_Container m_img_arrow1;
		[SerializeField] RectTransform_Image_Container m_img_arrow2;
		[SerializeField] RectTransform_Image_Container m_img_arrow3;
		[SerializeField] RectTransform_Image_Container m_img_arrow4;
		[SerializeField] RectTransform_Container m_buff_1;
		[SerializeField] RectTransform_Container m_buff_2;
		[SerializeField] RectTransform_Container m_buff_3;
		[SerializeField] RectTransform_Container m_buff_4;
		[SerializeField] RectTransform_Container m_buff_extern;
		[SerializeField] RectTransform_Image_Container m_img_arrow5;
		[SerializeField] RectTransform_Container m_Buff_5;
		public RectTransform_Container BuffTips { get { return m_BuffTips; } }
		public RectTransform_Image_Container img_arrow1 { get { return m_img_arrow1; } }
		public RectTransform_Image_Container img_arrow2 { get { return m_img_arrow2; } }
		public RectTransform_Image_Container img_arrow3 { get { return m_img_arrow3; } }
		public RectTransform_Image_Container img_arrow4 { get { return m_img_arrow4; } }
		public RectTransform_Container buff_1 { get { return m_buff_1; } }
		public RectTransform_Container buff_2 { get { return m_buff_2; } }
		public RectTransform_Container buff_3 { get { return m_buff_3; } }
		public RectTransform_Container buff_4 { get { return m_buff_4; } }
		public RectTransform_Container buff_extern { get { return m_buff_extern; } }
		public RectTransform_Image_Container img_arrow5 { get { return m_img_arrow5; } }
		public RectTransform_Container Buff_5 { get { return m_Buff_5; } }
		#endregion
	}
}
