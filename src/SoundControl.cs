/*
 * Plays named sounds through AudioMgr, with each Play helper passing a fixed sound key to
 * PlaySound.
 */
using Ixberex;
using UnityEngine;
namespace SydaTia.Game
{
    public class SoundControl : TMonoSingleton<SoundControl>
    {
        public const string Star_Sound = "starsound";
        public const string Jump_Sound = "jumpsound";
        public const string Fall_Sound = "fallsound";
        public const string Cheer_Sound = "cheersound";
        public const string ButtonClick_Sound = "buttonclicksound";

        public void InitMgr()
        {
        }

        public void PlayCheer()
        {
            PlaySound(Cheer_Sound);
        }

        public void PlayFall()
        {
            PlaySound(Fall_Sound);
        }

        public void PlayStar()
        {
            PlaySound(Star_Sound);
        }

        public void PlayJump()
        {
            PlaySound(Jump_Sound);
        }

        public void PlayButtonClickSound()
        {
            PlaySound(ButtonClick_Sound);
        }

        public void PlaySound(string sound)
        {
            // Sound is switched on before every play, and the handle returned by PlaySound is set
            // to full volume 1.
            AudioMgr.S.isSoundEnable = true;
            int handle = AudioMgr.S.PlaySound(sound);
            AudioMgr.S.SetVolume(handle, 1);
        }
    }
}
