/*
 * Shows a warning popup with a sound, then closes it on its own after three seconds of scaled game
 * time, counted up from zero in Update.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MELVILIX
{
	public class EliteWarning : DYBaseUI
	{
		private float m_Time;

		public override void Init(string name, WndUICfg info)
		{
			base.Init(name, info);
			this.ChangeLanguage();
			Global.gApp.gAudioSource.ZMWave_PlayOneShot(AudioConfig.Warning_Clip, DYAudioType.DYUnPauseAudio, 1f);
		}

		private void Update()
		{
			m_Time += Time.deltaTime;
			if(m_Time >= 3)
			{
				this.TouchClose();
			}
		}
		protected override void CloseUI() {
			base.CloseUI();
		}
	}
}
