/*
 * Holds the BuffUIType value passed along with a buff icon's UI callback.
 */
using UnityEngine;

namespace MELVILIX
{
    // 图标传入的回调类型
    public class BuffUIInfo
    {
        public BuffUIType UIType;
    }
}
