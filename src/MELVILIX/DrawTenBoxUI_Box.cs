using UnityEngine;
using MELVILIX;

namespace MELVILIX
{
    public partial class DrawTenBoxUI_Box : DYBaseResUI
    {
    }

}
