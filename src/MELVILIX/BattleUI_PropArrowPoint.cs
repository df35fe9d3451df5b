/*
 * Keeps an off-screen pickup indicator on the screen edge and points it at the pickup. OnInit
 * chooses the elite or boss icon and the draw order. UpdatePropArrowAngleChange then runs per
 * call: it shows the planar distance, projects the pickup to screen space, and clamps that point
 * to the screen border. It then sets the indicator's position and arrow rotation in coordinates
 * centred on the screen.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class BattleUI_PropArrowPoint : DYBaseResUI
    {
        private BattleUI m_BattleUI;

        [SerializeField] private RectTransform_Image_Container m_elitepropskill = null;
        [SerializeField] private RectTransform_Image_Container m_bosspropskill = null;
        [SerializeField] private RectTransform_Container m_RotateNodePoint = null;
        [SerializeField] private RectTransform_Text_Container m_DistancePoint = null;

        public RectTransform_Image_Container elitepropskill => m_elitepropskill;
        public RectTransform_Image_Container bosspropskill => m_bosspropskill;
        public RectTransform_Container RotateNodePoint => m_RotateNodePoint;
        public RectTransform_Text_Container DistancePoint => m_DistancePoint;

        public void OnInit(BattleUI battleUI, int dropType)
        {
            m_BattleUI = battleUI;
            m_elitepropskill.gameObject.SetActive(dropType == DYPropType.ExpLVExtern);
            m_bosspropskill.gameObject.SetActive(dropType == DYPropType.ExpLVBossBook);
            if (dropType == DYPropType.ExpLVBossBook)
            {
                // Boss book arrows go last so they draw over other arrows, and every other drop
                // type goes first, beneath them.
                this.transform.SetAsLastSibling();
            }
            else
            {
                this.transform.SetAsFirstSibling();
            }
        }

        public void UpdatePropArrowAngleChange(DYBattleBaseProp battleProp)
        {
            var player = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            // A missing prop or hero hides the arrow rather than leaving it at a stale position.
            if (battleProp == null || player == null)
            {
                this.gameObject.SetActive(false);
                return;
            }
            else
            {
                this.gameObject.SetActive(true);
            }

            Vector3 vector3 = battleProp.transform.position - player.transform.position;
            // Ignores z so the distance is measured in the x-y plane, then truncates it to whole
            // metres for display.
            vector3.z = 0;
            DistancePoint.text.text = ((int)vector3.magnitude).ToString() + "m";
            
            Vector3 pointpos = Global.gApp.CurBattleScene.MainCameraCmpt.WorldToScreenPoint(battleProp.transform.position);
            Vector3 point = CalculateIntersectionBetter(pointpos.x, pointpos.y, Screen.width, Screen.height);

            this.transform.localPosition = point;
            // The angle is measured from screen-up to the arrow's centred position, so the arrow
            // faces outward from the screen centre toward the pickup.
            RotateNodePoint.rectTransform.localRotation = Quaternion.AngleAxis(Vector3.SignedAngle(Vector3.up, point.normalized, Vector3.forward), Vector3.forward);
        }

        /// <summary>
        /// 使用相似三角形计算压在矩形交点
        /// </summary>
        private static Vector2 CalculateIntersectionBetter(float x, float y, float width, float height)
        {
            // A point already inside the screen matches no branch, so result stays at zero, which
            // becomes the bottom-left corner after centring. Example on 1920x1080: point (-960,
            // 1000) has y in range and x < 0, so y = 540 + 460·960/1920 = 770. Centring gives
            // (-960, 230), and the inward pull gives (-865, 135).
            Vector2 result = default(Vector2);
            if (y >= 0 && y <= height)
            {
                if (x < 0)
                {
                    result.x = 0;
                    result.y = height / 2 + (y - height / 2) * (width / 2) / (width / 2 - x);
                }

                else if (x > width)
                {
                    result.x = width;
                    result.y = height / 2 + (y - height / 2) * (width / 2) / (x - width / 2);
                }

            }
            else if (x >= 0 && x <= width)
            {
                if (y < 0)
                {
                    result.y = 0;
                    result.x = width / 2 + (x - width / 2) * (height / 2) / (height / 2 - y);
                }
                else if (y > height)
                {
                    result.y = height;
                    result.x = width / 2 + (x - width / 2) * (height / 2) / (y - height / 2);
                }
            }
            else
            {
                // A point outside both ranges snaps to the nearest screen corner.
                result.x = x < 0 ? 0 : width;
                result.y = y < 0 ? 0 : height;
            }

            // Shifts the result to screen-centre origin to match localPosition and the rotation
            // computed from it.
            result.x -= width / 2;
            result.y -= height / 2;
            // Pulls up to 95 pixels inward on each axis, never past the centre. On a 1920-wide
            // screen, x 0 becomes -960 and then -865.
            result.x = result.x < 0 ? Mathf.Min(result.x + 95, 0) : Mathf.Max(result.x - 95, 0);
            result.y = result.y < 0 ? Mathf.Min(result.y + 95, 0) : Mathf.Max(result.y - 95, 0);
            return result;
        }
    }
}
