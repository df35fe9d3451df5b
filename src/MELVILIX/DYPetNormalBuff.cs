namespace MELVILIX
{
    /// <summary>
    /// 普通BUff类 没有特殊处理 只是一个状态
    /// </summary>
    public class DYPetNormalBuff : DYPetBaseBuff
    {

    }
}
