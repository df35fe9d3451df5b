/*
 * Exposes one serialized button container, Btn, whose type is declared as a nested class inside
 * this component. That nested class groups a GameObject, its RectTransform, a Button and an Image
 * as serialized fields, each behind a read-only getter.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    public class WeaponPayUI_reward : DYBaseResUI
    {


        /// <summary>
        /// Because this type is nested here, C# name lookup resolves
        /// RectTransform_Button_Image_Container inside WeaponPayUI_reward to this class, even if a
        /// type of the same name exists elsewhere. [System.Serializable] lets Unity store it inline
        /// as a field of the component.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Button_Image_Container
        {
            [SerializeField]
            private GameObject m_GameObject;

            [SerializeField]
            private RectTransform m_rectTransform;

            [SerializeField]
            private Button m_button;

            [SerializeField]
            private Image m_image;

            /// <summary>
            /// All four getters return whatever Unity deserialized. Nothing in the class assigns
            /// the backing fields.
            /// </summary>
            public GameObject gameObject
            {
                get
                {
                    return m_GameObject;
                }
            }

            public RectTransform rectTransform
            {
                get
                {
                    return m_rectTransform;
                }
            }

            public Button button
            {
                get
                {
                    return m_button;
                }
            }

            public Image image
            {
                get
                {
                    return m_image;
                }
            }

        }


        // Element
        [SerializeField]
        private RectTransform_Button_Image_Container m_Btn;




        /// <summary>
        /// Returns the nested container type declared above, not a namespace-level type of the same
        /// name.
        /// </summary>
        public RectTransform_Button_Image_Container Btn
        {
            get
            {
                return m_Btn;
            }
        }
    }
}
