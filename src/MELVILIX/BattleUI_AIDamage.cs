/*
 * Drives one floating damage or kill label over a monster: an Init method places it and picks a
 * colour and damage type, then Update animates it frame by frame. The animation is a three-phase
 * state machine: Scale, then Wait, then FadeOut. m_EffectTime times the current phase and resets
 * at each change, while m_CurTime times the whole life. Once m_CurTime passes m_LiveTime, the
 * instance is handed back to BattleUI through CacheTipsInstance for reuse.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace MELVILIX
{
    public class BattleUI_AIDamage : DYBaseResUI
    {
        public enum ActStep
        {
            Scale,
            Wait,
            FadeOut,
        }

        public BattleUI_AIDamage PreNode;
        public BattleUI_AIDamage NextNode;

        private RectTransform CanvasTransf;

        private BattleUI m_BattleUI;
        /// <summary>
        /// 记录当前时间
        /// </summary>
        private float m_EffectTime = 0;
        private float m_ScaleTime = 0.3f; //缩放动画时长
        private float m_WaitTime = 0.15f; //停留时长 
        private float m_FadeTime = 0.3f; //淡出时长              

        private float m_CurTime = 0; //记录伤害飘字出现的总时长
        /// <summary>
        /// Each Init overwrites this with the sum of the three phase lengths, 0.3 + 0.15 + 0.3 =
        /// 0.75 seconds.
        /// </summary>
        private float m_LiveTime = 0.3f; //伤害飘字总的动画时间
        private DamageType m_DamageType;

        private string KillStr
        {
            get
            {
                return UiTools.Localize(100011);//击杀
            }
        }
        private ActStep m_ActStep = ActStep.Scale;

        [SerializeField] private RectTransform_Container m_TextNode = null;
        [SerializeField] private RectTransform_Image_Container m_BG = null;
        [SerializeField] private RectTransform_Text_Container m_Text = null;

        public RectTransform_Container TextNode => m_TextNode;
        public RectTransform_Image_Container BG => m_BG;
        public RectTransform_Text_Container Text => m_Text;

        public void InitDamageType1(BattleUI battleUI, DYAIMonster monster, double damage)
        {
            InitInfo(battleUI, monster, damage);
            m_DamageType = DamageType.Type1;
            // Fade ends exactly when the total life runs out, so the label is fully transparent
            // just before it is cached.
            m_LiveTime = m_FadeTime + m_ScaleTime + m_WaitTime;
            Text.text.color = DYColorUtil.DamageNormal;
            BG.gameObject.SetActive(false);
        }

        public void InitDamageType2(BattleUI battleUI, DYAIMonster monster, double damage)
        {
            InitInfo(battleUI, monster, damage);
            m_DamageType = DamageType.Type2;
            m_LiveTime = m_FadeTime + m_ScaleTime + m_WaitTime;
            Text.text.color = DYColorUtil.DamageIncical;
            BG.gameObject.SetActive(false);
        }

        public void InitDamageType3(BattleUI battleUI, DYAIMonster monster, double damage)
        {
            InitInfo(battleUI, monster, damage);
            m_DamageType = DamageType.Type3;
            m_LiveTime = m_FadeTime + m_ScaleTime + m_WaitTime;
            Text.text.color = DYColorUtil.DamageCritical;
            BG.gameObject.SetActive(false);
        }

        public void InitBeheadedKill(BattleUI battleUI, DYAIMonster monster)
        {
            InitInfo(battleUI, monster, KillStr);
            m_DamageType = DamageType.Beheaded;
            m_LiveTime = m_FadeTime + m_ScaleTime + m_WaitTime;
            Text.text.color = DYColorUtil.DamageBeheaded;
            // Only the kill label shows the background image, and it moves to the last sibling so
            // it draws above other labels.
            BG.gameObject.SetActive(true);
            transform.SetAsLastSibling();
        }

        private void InitInfo(BattleUI battleUI, DYAIMonster monster, double damage)
        {
            this.m_BattleUI = battleUI;
            gameObject.SetActive(true);
            // Resets the scale left over from a previous use, since instances are reused after
            // caching.
            m_TextNode.rectTransform.localScale = Vector3.one;
            Text.text.text = NumberString.GetDamageString(damage);           
            var pos = UiTools.WorldToRectPos(gameObject, DYBattleUtils.GetBodyNode(monster.transform).position, CanvasTransf);
            // The integer overload of Random.Range excludes the upper bound, so the sideways
            // jitter is a whole number from -80 to 79 units.
            m_TextNode.rectTransform.anchoredPosition = pos + new Vector2(UnityEngine.Random.Range(-80, 80), 0);
            // Both timers and the phase must be reset here, or a reused label would resume
            // mid-fade.
            m_CurTime = 0;
            m_EffectTime = 0;
            m_ActStep = ActStep.Scale;
        }

        private void InitInfo(BattleUI battleUI, DYAIMonster monster, string txt)
        {
            this.m_BattleUI = battleUI;
            gameObject.SetActive(true);
            Text.rectTransform.localScale = Vector3.one;
            Text.text.text = txt;
            var pos = UiTools.WorldToRectPos(gameObject, DYBattleUtils.GetBodyNode(monster.transform).position, CanvasTransf);
            m_TextNode.rectTransform.anchoredPosition = pos + new Vector2(UnityEngine.Random.Range(-80, 80), 0);
            m_CurTime = 0;
            m_EffectTime = 0;
            m_ActStep = ActStep.Scale;
        }

        private void Update()
        {
            // No BattleUI is set until an Init method runs, so nothing animates before then.
            if (m_BattleUI == null)
                return;
            m_CurTime += Time.deltaTime;
            m_EffectTime += Time.deltaTime;
            if (m_CurTime > m_LiveTime)
            {
                // Pushes the timer far negative so this branch cannot fire again on later frames.
                m_CurTime = -9999999;
                m_BattleUI.CacheTipsInstance(this);
                return;
            }
            if (m_DamageType == DamageType.Type1)
            {
                Type1Mode(DYColorUtil.DamageNormal);
            }
            else if (m_DamageType == DamageType.Type2)
            {
                // Type2, Type3 and Beheaded share Type2Mode, which differs from Type1Mode only in
                // the scale multiplier applied after Scale().
                Type2Mode(DYColorUtil.DamageIncical);
            }
            else if (m_DamageType == DamageType.Beheaded)
            {
                Type2Mode(DYColorUtil.DamageBeheaded);
            }
            else if (m_DamageType == DamageType.Type3)
            {
                Type2Mode(DYColorUtil.DamageCritical);
            }
        }

        private void Type1Mode(Color oriColor)
        {
            if (m_ActStep == ActStep.Scale)
            {
                Scale();
                // Scale() sets the scale absolutely each frame, so this gives a steady 0.7 times
                // the curve, not a compounding shrink.
                m_TextNode.rectTransform.localScale = m_TextNode.rectTransform.localScale * 0.7f;
            }
            else if (m_ActStep == ActStep.Wait)
            {
                if (m_EffectTime >= m_WaitTime)
                {
                    m_EffectTime = 0;
                    m_ActStep = ActStep.FadeOut;
                }
            }
            else
            {
                FadeOut(oriColor);
            }
        }

        private void Type2Mode(Color oriColor)
        {
            if (m_ActStep == ActStep.Scale)
            {
                Scale();
                if (m_DamageType == DamageType.Beheaded)
                {
                    // Kill text runs at 0.6 times the curve, and Type3 at 1.5 times. Type2 keeps
                    // the curve unchanged.
                    m_TextNode.rectTransform.localScale = m_TextNode.rectTransform.localScale * 0.6f;
                }
                else if(m_DamageType == DamageType.Type3)
                {
                    m_TextNode.rectTransform.localScale = m_TextNode.rectTransform.localScale * 1.5f;
                }
            }
            else if (m_ActStep == ActStep.Wait)
            {
                if (m_EffectTime >= m_WaitTime)
                {
                    m_EffectTime = 0;
                    m_ActStep = ActStep.FadeOut;
                }
            }
            else
            {
                FadeOut(oriColor);
            }

        }

        private void Scale()
        {
            // Maps the 0.3 s phase onto progress 0 to 0.8. The scale is about 0.72 at the start,
            // peaks near 2.61 when progress is about 0.41 (5p − 0.5 = π/2), and ends near 1.65.
            float progress = 0.8f * m_EffectTime / m_ScaleTime;
            float f = 1.2f + 1 * Mathf.Sin(5f * progress - 0.5f) + 1 * (progress);
            m_TextNode.rectTransform.localScale = Vector3.one * f;
            // The switch happens after the last curve value is applied, so the Wait phase holds
            // that final scale.
            if (m_EffectTime >= m_ScaleTime)
            {
                m_ActStep = ActStep.Wait;
                m_EffectTime = 0;
            }
        }

        private void FadeOut(Color oriColor)
        {
            // Rises 200 units per second, scaled by frame time so the speed does not depend on
            // frame rate.
            Vector2 pos = m_TextNode.rectTransform.anchoredPosition + Vector2.up * 200 * Time.deltaTime;
            m_TextNode.rectTransform.anchoredPosition = pos;
            Color col = oriColor;
            float progress = m_EffectTime / m_FadeTime;
            // Mathf.Lerp clamps progress, so alpha reaches 0 after 0.3 s and stays there.
            col.a = Mathf.Lerp(1, 0, progress);
            Text.text.color = col;
        }
    }
}
