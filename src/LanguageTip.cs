/*
 * A Unity component holding a tip id and a rebuild flag; TipId reads and writes the public m_TipId
 * field.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class LanguageTip : MonoBehaviour
{
    public int TipId
    {
        get
        {
            return this.m_TipId;
        }
        set
        {
            this.m_TipId = value;
        }
    }

    public int m_TipId;

    public bool m_Rebuild;
}
