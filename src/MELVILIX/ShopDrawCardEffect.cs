/*
 * Moves one item effect in a straight line over time. CreateEffect loads the effect hidden under
 * the given parent. Once DelayTime has passed, Update shows it each frame and places it between
 * the start point and either a target node or a fixed end point. After DelayTime + FlyTime, both
 * the effect and this component are destroyed. Callers set DelayTime and FlyTime before calling
 * CreateEffect.
 */
using MELVILIX;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// 抽卡界面的动画部分，道具飞行
    /// </summary>
    public class ShopDrawCardEffect:DYBaseResUI
    {
        /// <summary>
        /// 位移耗时
        /// </summary>
        public float FlyTime = 0.15f;
        /// <summary>
        /// 延迟
        /// </summary>
        public float DelayTime = 10f;

        /// <summary>
        /// Seconds since this component began updating; drives both the delay and the flight
        /// progress.
        /// </summary>
        private float m_CurTime;

        public Vector3 m_StartPos;
        public Vector3 m_EndPos;

        public GameObject m_TargetNode;
        GameObject m_Effect;


        /// <summary>
        /// Progress is (m_CurTime - DelayTime) / FlyTime, kept at 0 or above. Example: with
        /// DelayTime 0.1 and FlyTime 0.5, at 0.35 s progress is 0.5, the midpoint.
        /// </summary>
        private void Update()
        {
            this.m_CurTime += Time.deltaTime;
            float num = (this.m_CurTime - this.DelayTime) / this.FlyTime;
            num = Mathf.Max(0f, num);
            if (this.m_CurTime > this.DelayTime && this.m_Effect != null)
            {
                m_Effect.SetActive(true);
            }
            
            if (m_Effect != null)
            {
                if (this.m_TargetNode == null)
                {
                    m_Effect.transform.position = this.m_StartPos * (1f - num) + m_EndPos * num;
                }
                else
                {
                    // With a target node, the end point is read every frame, so the flight follows
                    // a node that moves, such as a scrolling card.
                    m_Effect.transform.position = this.m_StartPos * (1 - num) + m_TargetNode.transform.position * num;
                }
            }
            if (this.m_CurTime > this.DelayTime + this.FlyTime)
            {
                DestroyEffect();
            }
        }

        /// <summary>
        /// 创建道具移动Effect
        /// </summary>
        /// <param name="itemItem">道具数据</param>
        /// <param name="starPos">飞行起点位置</param>
        /// <param name="targetNode">飞行目标节点</param>
        /// <param name="parentNode">Effect的父节点，以防挡住抽卡箱子</param>
        public void CreateEffect(DYItemItem itemItem, Vector3 starPos, GameObject targetNode, Transform parentNode)
        {
            // Setting the target makes Update ignore m_EndPos.
            m_TargetNode = targetNode;
            m_StartPos = starPos;
            m_Effect = UiTools.GetEffect(itemItem.propEffect, parentNode);
            // When no effect comes back, setup is skipped; Update then only counts time and
            // destroys this component.
            if (m_Effect != null)
            {
                DelayDestroy delayDestroy = m_Effect.AddComponent<DelayDestroy>();
                delayDestroy.SetLiveTime(FlyTime);
                m_Effect.transform.SetParent(parentNode, false);
                m_Effect.SetActive(false);
                // Hidden and placed at the world origin until Update first moves it to the start
                // point.
                m_Effect.transform.position = Vector3.zero;
                //道具的Image，让他上下浮动
                GameObject imageNode = new GameObject("ImageNode");
                Image image = imageNode.AddComponent<Image>();
                // Adds the item's image_grow sprite as a centered child at 1.5 times scale.
                image.sprite = LoadSprite(itemItem.image_grow, false);
                imageNode.transform.SetParent(m_Effect.transform);
                imageNode.transform.localPosition = Vector3.zero;
                imageNode.transform.localScale = Vector3.one*1.5f;
            }
        }

        /// <summary>
        /// Variant with a fixed end point and no item image; m_TargetNode is not set here, so
        /// Update uses m_EndPos only while that field is null.
        /// </summary>
        public void CreateEffect(DYItemItem itemItem, Vector3 starPos, Vector3 endPos, Transform parentNode)
        {
            m_StartPos = starPos;
            m_EndPos = endPos;
            m_Effect = UiTools.GetEffect(itemItem.propEffect, parentNode);
            if (m_Effect != null)
            {
                DelayDestroy delayDestroy = m_Effect.AddComponent<DelayDestroy>();
                delayDestroy.SetLiveTime(FlyTime);
                m_Effect.transform.SetParent(parentNode, false);
                m_Effect.SetActive(false);
                m_Effect.transform.position = Vector3.zero;
            }
        }

        public void DestroyEffect()
        {
            Destroy(m_Effect);
            Destroy(this);
        }
    }
}
