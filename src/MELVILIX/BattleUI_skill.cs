/*
 * Empty DYBaseResUI subclass; every member it has comes from the base class.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MELVILIX
{
	public class BattleUI_skill : DYBaseResUI 
	{
	}
}
