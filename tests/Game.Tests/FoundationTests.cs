/*
 * Checks the pieces the game stands on: the string and byte ciphers used for saves, the HideValue
 * number wrapper, event listeners, start-up audio settings read from PlayerPrefs, and the chest
 * effect's end-of-particles callback.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FoundationTests : GameTest
    {
        [Fact]
        public void SaveCipherRoundTripsAndHidesThePlainText()
        {
            string plain = "{\"gold\":1200,\"name\":\"小智\"}";
            string cipher = DataHandle.Instance.EncryptString(plain);
            // The field name must not show through in the cipher text, which is only uppercase
            // hex.
            Assert.DoesNotContain("gold", cipher);
            Assert.Matches("^[0-9A-F]+$", cipher);
            Assert.Equal(plain, DataHandle.Instance.DecryptString(cipher));
            // bytes come back as they were, without the padding's room
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(plain), key = System.Text.Encoding.UTF8.GetBytes("0123456789abcdef");
            Assert.Equal(bytes, DataHandle.Instance.DecryptSFromB2B(DataHandle.Instance.EncryptBToB(bytes, key, key), key, key));
        }

        [Fact]
        public void HiddenValueKeepsItsArithmetic()
        {
            // HideValue converts to and from int and keeps integer arithmetic.
            HideValue v = 100;
            v = v + 25 - 5;
            Assert.Equal(120, (int)v);
            // 120 * 2 is 240 and 240 / 3 is 80, with integer division.
            v = v * 2 / 3;
            Assert.Equal(80, (int)v);
            HideValue zero = new HideValue(0);
            Assert.True(zero == 0);
            // Incrementing zero gives 1, which is above 0 and below 80.
            zero++;
            Assert.True(zero > 0 && zero < v);
        }

        [Fact]
        public void EventsReachTheirListenersUntilRemoved()
        {
            var got = new List<object>();
            System.EventHandler<InfoEventArgs> h = (s, e) => got.Add(e.datas[0]);
            EventManager.AddEventListener(MOEvent.EVERY_STEP, h);
            EventManager.TriggerEvent(MOEvent.EVERY_STEP, null, 3);
            // An event of another type does not reach this listener.
            EventManager.TriggerEvent(MOEvent.PLAYER_STEP, null, 4);
            EventManager.RemoveEventListener(MOEvent.EVERY_STEP, h);
            EventManager.TriggerEvent(MOEvent.EVERY_STEP, null, 5);
            // Only the value sent before removal arrives; 4 went to a different event and 5 came
            // after the listener was removed.
            Assert.Equal(new object[] { 3 }, got);
        }

        [Fact]
        public void StartSettingAppliesVolumesAndSwitches()
        {
            var music = new GameObject("music").AddComponent<AudioSource>();
            var sound = new GameObject("sound").AddComponent<AudioSource>();
            music.clip = new AudioClip();
            // The long clip keeps the sound playing through the test.
            sound.clip = new AudioClip { length = 100f };
            music.loop = true;
            music.Play();
            sound.Play();
            PlayerPrefs.SetFloat("BackGround_Music", 0.8f);
            PlayerPrefs.SetInt("BackGround_Sound_Switch", 1);
            PlayerPrefs.SetInt("BackGround_Music_Switch", 0);
            var setting = new GameObject("setting").AddComponent<System_StartSetting>();
            System_StartSetting.Instance.StartLoad();
            Assert.Equal(0.8f, music.volume);
            // No sound volume was set in PlayerPrefs, so the sound source gets 0.5.
            Assert.Equal(0.5f, sound.volume);
            Assert.True(sound.isPlaying);
            // A switch of 0 stops the music even though it was playing and looping.
            Assert.False(music.isPlaying);
            PlayerPrefs.SetInt("BackGround_Music_Switch", 1);
            PlayerPrefs.SetInt("BackGround_Sound_Switch", 0);
            // setting is the same component as Instance, so loading again reads the flipped
            // switches.
            setting.StartLoad();
            Assert.True(music.isPlaying);
            Assert.False(sound.isPlaying);
        }

        [Fact]
        public void TreasureEffectCallsBackWhenItsParticlesEnd()
        {
            var ef = new GameObject("chestEF").AddComponent<TreasureChestEF>();
            bool done = false;
            ef.Play(new Vector3(3, 4, 0), () => done = true);
            Assert.Equal(new Vector3(3, 4, 0), ef.transform.position);
            Engine.Run(5);
            // After five frames the particles are still running, so the callback has not fired.
            Assert.False(done);
            Assert.True(Engine.RunUntil(() => done, 100));
            Engine.Step();
            // The object is destroyed one frame after the callback, and Unity's == reports a
            // destroyed object as null.
            Assert.True(ef == null);
        }
    }
}
