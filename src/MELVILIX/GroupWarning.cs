/*
 * Shows a warning popup with a sound, then closes it on its own once 4.5 seconds of scaled game
 * time have built up in Update.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MELVILIX
{
	public class GroupWarning : DYBaseUI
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
			if(m_Time >= 4.5f)
			{
				this.TouchClose();
			}
		}
		protected override void CloseUI() {
			base.CloseUI();
		}
	}
}
