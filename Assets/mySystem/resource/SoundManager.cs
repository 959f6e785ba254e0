/*
 * Loads background music and sound effects into two ResourceManager instances on the first
 * GetInstance call, tags each sound with a type, and plays them through the SoundPlayer singleton.
 * Starting a BGM first stops any BGM in state 2. The volume setters cache the last SE and BGM
 * values and, under a lock, forward changes to SoundPlayer channels, where 0 also means mute. The
 * static helpers act directly on a SoundBase; the static Pause stops it and ignores failures.
 */
using System;

using bririlin.unity.ui;
using bririlin.unity.util;
using mySystem.main;
using main;
using AudioClip = UnityEngine.AudioClip;


namespace mySystem.resource
{
    /// <summary>
    /// サウンドマネージャー
    /// </summary>
    public class SoundManager
    {
        /// <summary>
        /// SEの最大音量
        /// </summary>
        public const int SND_UIVOL_MAX = 6;
        /// <summary>
        /// SE
        /// </summary>
        public const int SOUND_SE = 0;
        /// <summary>
        /// BGM
        /// </summary>
        public const int SOUND_BGM = 1;

        /// <summary>
        /// BGMのリソース
        /// </summary>
        private ResourceManager bgmManager;
        /// <summary>
        /// SEのリソース
        /// </summary>
        private ResourceManager seManager;

        /// <summary>
        /// These are per-method monitor objects. Resume, MediaAction and GetAudioPresenter each
        /// lock their own one, so those calls exclude only repeated calls of themselves, not each
        /// other.
        /// </summary>
        private object Resume_lock = new object();
        private object MediaAction_lock = new object();
        private object GetAudioPresenter_lock = new object();
        private object Replay_lock = new object();
        private object Play_lock1 = new object();
        private object Restor_lock = new object();
        private object SetVol_lock = new object();
        private object Stop_lock = new object();

        /// <summary>
        /// コンストラクタ。BGMとSEを読み込みます
        /// </summary>
        public SoundManager()
        {
            // BGM and SE lists come from separate index files but the same sound resource file.
            // The ids in BGM and SE index the loaded sound arrays.
            bgmManager = new ResourceManager(null, null, "bgm.inf", null, null, null, null);
            bgmManager.Load(AppData.RSFILENAMESS[AppData.RS_RESOURCE][AppData.RSRES_SOUND], 3);
            for (int i = 0; i < BGM.Length; i++)
            {
                // Each BGM gets loop setting -1 and sound type 0, and each SE gets type 1. These
                // match the channel numbers SetVol uses for BGM and SE volume on SoundPlayer.
                bgmManager.sound[BGM[i]].SetLoop(-1);
                bgmManager.sound[BGM[i]].SetSoundType(0);
            }
            seManager = new ResourceManager(null, null, "se.inf", null, null, null, null);
            seManager.Load(AppData.RSFILENAMESS[AppData.RS_RESOURCE][AppData.RSRES_SOUND], 3);
            for (int i = 0; i < SE.Length; i++)
            {
                seManager.sound[SE[i]].SetSoundType(1);
            }
        }
        public SoundManager(AudioClip[] ses, AudioClip[] bgms, int volSe, int volBgm)
        {
        }

        /// <summary>
        /// Assigned only by GetInstance; the four-argument constructor never touches it.
        /// </summary>
        private static SoundManager instance_ = null;
        public static int[] BGM = { 0, 1, 2, 3 };
        public static int[] SE = { 0, 1, 2, 3,4,5,6,7,8 };


        private static object Play_lock = new object();
        private static object Pause_lock = new object();
        private static object Restart_lock = new object();
        /// <summary>
        /// インスタンスの取得
        /// </summary>
        public static SoundManager GetInstance()
        {
            // The first call loads all sound data through the parameterless constructor; later
            // calls return the same object.
            if (instance_ == null)
            {
                instance_ = new SoundManager();
            }

            return instance_;
        }
        /// <summary>
        /// SEを再生
        /// </summary>
        /// <param name="id">番号</param>
        public void PlaySe(int id)
        {
            PlaySe(id, false);
        }
        /// <summary>
        /// SEを再生
        /// </summary>
        /// <param name="id">番号</param>
        /// <param name="loop">ループフラグ</param>
        /// <returns>常にtrue</returns>
        public bool PlaySe(int id, bool loop)
        {
            // Plays seManager's sound with this id through the SoundPlayer singleton and reports
            // true.
            SoundPlayer.GetInstance().Play(seManager.sound[id]);
            return true;
        }
        /// <summary>
        /// BGMを再生
        /// </summary>
        /// <param name="id">番号</param>
        /// <param name="loop">ループフラグ</param>
        /// <returns>常にfalse</returns>
        public bool PlayBgm(int id, bool loop)
        {
            return PlayBgm(id, loop, true);
        }
        /// <summary>
        /// BGMを再生
        /// </summary>
        /// <param name="id">番号</param>
        /// <param name="loop">ループフラグ</param>
        /// <param name="conf">すでになってフラグ</param>
        /// <returns>常にfalse</returns>
        public bool PlayBgm(int id, bool loop, bool conf)
        {
            // 2は再生中
            if (bgmManager.sound[id].GetState() == 2)
            {
                return false;
            }
            // Any BGM in state 2 is stopped before the requested one starts. A request for a BGM
            // already in state 2 has returned above without restarting it.
            for (int i = 0; i < BGM.Length; i++)
            {
                if (bgmManager.sound[BGM[i]].GetState() == 2)
                {
                    bgmManager.sound[BGM[i]].Stop();
                }
            }
            SoundPlayer.GetInstance().Play(bgmManager.sound[id]);
            return false;
        }
        /// <summary>
        /// ジングルを再生
        /// </summary>
        /// <param name="id">番号</param>
        public void PlayJingle(int id)
        {
            // Hands the SE's sound to Main.SetJingle with the value 20, then plays the same id as
            // an ordinary SE.
            Main.SetJingle(seManager.sound[id], 20);
            PlaySe(id);
        }
        /// <summary>
        /// すべてのSEを停止
        /// </summary>
        public void StopSe()
        {
        }
        /// <summary>
        /// すべてのBGMを停止
        /// </summary>
        public void StopBgm()
        {
            // Stops each listed BGM regardless of its current state.
            for (int i = 0; i < BGM.Length; i++)
            {
                bgmManager.sound[BGM[i]].Stop();
            }
        }
        /// <summary>
        /// 停止してたBGM、SEを再生する
        /// </summary>
        public void Resume()
        {
            lock (Resume_lock)
            {
                // Routes to Replay with the BGM kind while holding Resume_lock.
                Replay(SOUND_BGM);
            }
        }
        /// <summary>
        /// SEの最大音量を設定
        /// </summary>
        /// <param name="vol">最大音量</param>
        public void SetVolSe(int vol)
        {
            // Both setters go through SetVol, which ignores values outside 0..255; ToVol maps UI
            // steps into that range.
            SetVol(SOUND_SE, vol);
        }
        /// <summary>
        /// BGMの最大音量を設定
        /// </summary>
        /// <param name="vol">最大音量</param>
        public void SetVolBgm(int vol)
        {
            SetVol(SOUND_BGM, vol);
        }

        public void MediaAction(AudioClip audio, int type, int param)
        {
            lock (MediaAction_lock)
            {

            }
        }
        public void ResetVolume(int i)
        {
        }
        public void GetAudioPresenter(int i)
		{
            lock(GetAudioPresenter_lock)
            {
                try
                {
                }
                catch (Exception)
                {
                }
            }
        }
        public void Replay(int i)
		{
		}
        public bool Play(int i, int id, bool loop, bool conf)
        {
            return false;
        }
        public void Restor(int i)
		{
        }


	            /// <summary>
	            /// Scales a UI step by 51 and clamps the result to 0..255. Step 3 gives 153,
	            /// SND_UIVOL_MAX 6 gives 306 which is clamped to 255, and negative steps give 0.
	            /// </summary>
	            public static int ToVol(int ui)
		{
			int r;
			r = ui * 51;
			if (r < 0)
			{
				r = 0;
			}
            if (r > 255)
            {
				r = 0xff;
            }
            return r;
        }


        /// <summary>
        /// -1 marks that no volume has been applied yet. Since SetVol only accepts 0..255, the
        /// first valid call always differs from -1 and is applied.
        /// </summary>
        int nowPlayBgmNum = -1;
        int nowVolBgm = -1;
        int nowVolSe =  -1;
        public int GetNowVolBgm() {
            return nowVolBgm;
        }
        public int GetNowVolSe()
        {
            return nowVolSe;
        }
        public int GetNowPlayBgmNum()
        {
            return nowPlayBgmNum;
        }
        object SetVol_lock1 = new object();
        /// <summary>
        /// 音量の指定
        /// </summary>
        /// <param name="i">SEかBGM</param>
        /// <param name="vol">ボリューム</param>
        private void SetVol(int i, int vol)
		{
            // Out-of-range volumes are dropped without error, leaving the cached values unchanged.
            if ( vol < 0 ||  vol > 255)
            {
                return;
            }
            lock(SetVol_lock1){
			    // Kind 0 (SE) drives SoundPlayer channel 1 and kind 1 (BGM) drives channel 0. An
			    // update happens only when the value changes: 0 also sets mute, any other value
			    // clears it, and ReflectVolumeAndMute applies both.
			    if(i==0){
					if(nowVolSe!=vol){
                        nowVolSe=vol;
                        SoundPlayer.GetInstance().SetVolume(1, nowVolSe);
                        SoundPlayer.GetInstance().SetMute(1, nowVolSe == 0);
                        SoundPlayer.GetInstance().ReflectVolumeAndMute();
					}
				}
				if(i==1){
					if(nowVolBgm!=vol){
                        nowVolBgm=vol;
                        SoundPlayer.GetInstance().SetVolume(0, nowVolBgm);
                        SoundPlayer.GetInstance().SetMute(0, nowVolBgm == 0);
                        SoundPlayer.GetInstance().ReflectVolumeAndMute();
					}
				}
            }
        }

        object Stop_lock1 = new object();
        /// <summary>
        /// 停止
        /// </summary>
        /// <param name="i">SE、BGMか</param>
        public void Stop(int i)
		{
        }
        private object Pause_lock1 = new object();
        /// <summary>
        /// 一時停止
        /// </summary>
        /// <param name="i">SE、BGMか</param>
        public void Pause(int i)
        {
        }
        object Restart_lock1 = new object();
        /// <summary>
        /// 再開
        /// </summary>
        /// <param name="i">SE、BGMか</param>
        public void Restart(int i)
        {
        }


        public static bool Play(SoundBase audio,AudioClip sound)
        {
            lock ( Play_lock)
            {
                bool flag = false;
                return flag;
            }
        }
        public static void Stop(SoundBase audio)
		{ 
        }
		/// <summary>
		/// Pausing a SoundBase stops it; any exception from Stop is swallowed, so callers never see
		/// it.
		/// </summary>
		public static void Pause(SoundBase audio)
		{
            lock(Pause_lock)
            {
                try {
                    audio.Stop();
                }
				catch (Exception)
				{
				}
            }
		}
		public static void Restart(SoundBase audio)
		{
            lock(Restart_lock)
            {
                try {
                }
                catch (Exception) {
                }
            }
        }
    

}
}
