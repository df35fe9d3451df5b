using UnityEngine;
using MELVILIX;
using DuloGames.UI;

namespace MELVILIX
{
    public partial class DrawTenBoxUI_Box : DYBaseResUI
    {
    }

}
