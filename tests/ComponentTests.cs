using System.Reflection;
using DG.Tweening;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Xunit;

namespace SydaTia.Tests
{
    public class ComponentTests
    {
        /// <summary>
        /// Matches instance members of any visibility, so it serves both for the private serialized
        /// fields in Add and for the private OnTriggerEnter2D further down.
        /// </summary>
        private const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// The component on a new object, its serialized fields set (name, value pairs) before the
        /// object wakes, as a scene would have them.
        /// </summary>
        private static T Add<T>(string name, params object[] fields) where T : Component
        {
            GameObject go = new GameObject(name);
            // The object is deactivated before AddComponent, so the component does not wake before
            // its fields are set; SetActive(true) then wakes it with them in place.
            go.SetActive(false);
            T component = go.AddComponent<T>();
            // Fields are name, value pairs, so an odd count makes fields[i + 1] throw. GetField
            // looks only on T, so a misspelt name, or a private field declared on a base class,
            // gives null and SetValue throws.
            for (int i = 0; i < fields.Length; i += 2)
            {
                typeof(T).GetField((string)fields[i], FIELDS).SetValue(component, fields[i + 1]);
            }
            go.SetActive(true);
            return component;
        }

        private static Transform Point(float x, float y, float z)
        {
            Transform point = new GameObject("Point").transform;
            point.position = new Vector3(x, y, z);
            return point;
        }

        [Fact]
        public void TheEngineRunsTheSceneComponentsCallbacks()
        {
            // Booting points the save folder at a fresh temporary directory and starts the host,
            // whose play session the last block of this test drives.
            Boot game = new Boot();

            // MyButton grows on press and eases back on release.
            MyButton button = Add<MyButton>("MyButton");
            button.OnPointerDown(null);
            PlayerLoop.Run(0.3f);
            // With precision 3, xUnit rounds both values to three decimals before comparing them.
            Assert.Equal(1.3f, button.transform.localScale.x, 3);
            button.OnPointerUp(null);
            PlayerLoop.Run(0.4f);
            Assert.Equal(1f, button.transform.localScale.x, 3);

            // UIAnim changes frame with time; SpriteSlider shows its value as the front's width.
            Sprite[] frames = { Resources.Load<Sprite>("F0"), Resources.Load<Sprite>("F1"), Resources.Load<Sprite>("F2") };
            Image image = new GameObject("Image").AddComponent<Image>();
            Add<UIAnim>("UIAnim", "m_Sprites", frames, "m_Sprite", image);
            PlayerLoop.Run(0.1f);
            // The frame shown at 0.1 s is kept, so that after another 0.15 s the test can check
            // the image has moved on to a different one of the three frames.
            Sprite first = image.sprite;
            PlayerLoop.Run(0.15f);
            Assert.Contains(first, frames);
            Assert.NotEqual(first, image.sprite);
            Transform front = new GameObject("Front").transform;
            Add<SpriteSlider>("Slider", "front", front).m_value = 0.5f;
            // m_value is set after the slider has woken, and one frame is run before the front's
            // scale and position are read.
            PlayerLoop.Frame();
            Assert.Equal(1.272f, front.localScale.x, 3);
            Assert.Equal(-1.175f, front.localPosition.x, 3);

            // SceneColorControl sets the trilight ambient while enabled and gives the scene's back.
            RenderSettings.ambientMode = AmbientMode.Flat;
            RenderSettings.ambientSkyColor = Color.red;
            SceneColorControl sceneColor = Add<SceneColorControl>("SceneColor");
            Assert.Equal(AmbientMode.Trilight, RenderSettings.ambientMode);
            Assert.Equal(Helper.String2ColorHex("F7FFAC"), RenderSettings.ambientSkyColor);
            sceneColor.gameObject.SetActive(false);
            Assert.Equal(AmbientMode.Flat, RenderSettings.ambientMode);
            Assert.Equal(Color.red, RenderSettings.ambientSkyColor);

            // A pooled copy goes back after its delay; recycled early by OutEdge and reused, it
            // gets its full delay again.
            GameObject prefab = new GameObject("Fish");
            prefab.SetActive(false);
            prefab.AddComponent<AutoRecycleGameObject>();
            prefab.AddComponent<Collider2D>();
            GameObjectPool pool = GameObjectPoolMgr.S.CreatePool("Fish", prefab, 5, 0);
            GameObject fish = pool.Allocate();
            // At 0.5 s, before the delay ends, OutEdge's private trigger callback is invoked by
            // reflection with the fish's collider, which recycles the fish early.
            PlayerLoop.Run(0.5f);
            OutEdge edge = Add<OutEdge>("OutEdge");
            typeof(OutEdge).GetMethod("OnTriggerEnter2D", FIELDS).Invoke(edge, new object[] { fish.GetComponent<Collider2D>() });
            Assert.False(fish.activeSelf);
            // The copy is reused, as the identity check shows. It is still active 0.7 s after
            // reuse and gone 0.5 s later, so its delay lies between 0.7 and 1.2 s. A timer counted
            // from the first allocation would already have reached 1.2 s at the first check, so
            // the delay must have restarted.
            Assert.Same(fish, pool.Allocate());
            PlayerLoop.Run(0.7f);
            Assert.True(fish.activeSelf);
            PlayerLoop.Run(0.5f);
            Assert.False(fish.activeSelf);

            // StupidShark jumps along its path, waits below, and comes back on stop.
            Transform root = Point(0, 0, 0);
            Transform boat = Point(0, 0, 0);
            StupidShark shark = Add<StupidShark>("Shark", "m_FinalBoat", boat, "m_Root", root,
                "m_JumpPoint", Point(0, 5, 5), "m_DownPoint", Point(0, 0, 10));
            // One frame lets the shark start before OnJump. By 0.25 s the root is above y = 2, and
            // at 0.6 s in total it rests at (0, -10, 0).
            PlayerLoop.Frame();
            shark.OnJump();
            PlayerLoop.Run(0.25f);
            Assert.True(root.position.y > 2f);
            PlayerLoop.Run(0.35f);
            // Assert.Equal on a Vector3 goes through Equals, which compares each component exactly
            // rather than with the 1e-5 tolerance of ==, so the root must land exactly on these
            // values.
            Assert.Equal(new Vector3(0, -10, 0), root.position);
            shark.OnJumpStop();
            PlayerLoop.Run(0.6f);
            Assert.Equal(Vector3.zero, root.position);
            // eulerAngles maps any angle at or above 359.9999 to 0, so a rotation just short of a
            // full turn still reads as exactly zero here.
            Assert.Equal(Vector3.zero, boat.eulerAngles);

            // WheelDesCtrller fades its words in, and a press hides them.
            Text words = new GameObject("Words").AddComponent<Text>();
            Image bubble = new GameObject("Bubble").AddComponent<Image>();
            WheelDesCtrller des = Add<WheelDesCtrller>("Des", "m_TxtDes", words, "m_ImgBg", bubble);
            // The bubble is already hidden after waking. ShowDes followed by 0.4 s shows it with
            // white, non-empty text, and a press followed by 0.4 s hides it again.
            Assert.False(bubble.gameObject.activeSelf);
            des.ShowDes();
            PlayerLoop.Run(0.4f);
            Assert.True(bubble.gameObject.activeSelf);
            Assert.Equal(Color.white, words.color);
            Assert.NotEmpty(words.text);
            des.OnPointerDown(null);
            PlayerLoop.Run(0.4f);
            Assert.False(bubble.gameObject.activeSelf);

            // RandomPoser scatters its children in the ring on the ground, once.
            RandomPoser poser = Add<RandomPoser>("Poser");
            for (int i = 0; i < 4; i++)
            {
                new GameObject("Rock").transform.SetParent(poser.transform);
            }
            poser.fInsideRadius = 2;
            poser.fRadius = 3;
            // The settings are changed after waking. bGenerate requests a single scatter on the
            // next frame and is cleared afterwards. The distance bounds are the inner radius 2 and
            // 2 + 3 = 5, with a little slack for rounding.
            poser.bGenerate = true;
            PlayerLoop.Frame();
            Assert.False(poser.bGenerate);
            foreach (Transform rock in poser.transform)
            {
                Assert.InRange(rock.localPosition.magnitude, 2f, 5.001f);
                Assert.Equal(0f, rock.localPosition.y);
                Assert.InRange(rock.localScale.x, 0.8f, 1.2f);
            }

            // CameraControl in the scene is the singleton and drives its camera; the simulation,
            // shader finder and post effect run without errors.
            Camera camera = new GameObject("Camera").AddComponent<Camera>();
            Add<CameraControl>("CameraControl", "m_GameplayCamera", camera);
            // Setting the size on the singleton changes the camera that was given as
            // m_GameplayCamera.
            CameraControl.S.cameraOrthographicSize = 7;
            Assert.Equal(7f, camera.orthographicSize);
            SimulationMgr simulation = Add<SimulationMgr>("SimulationMgr");
            Add<EdgeControl>("Edge").transform.SetParent(simulation.transform);
            Add<BottomEdge>("Bottom").transform.SetParent(simulation.transform);
            simulation.StartSimulate();
            Add<SpriteRenderer>("Sprite").gameObject.AddComponent<MySFinder>();
            PostEffectBase effect = Add<PostEffectBase>("Effect");
            // With no shader set, _Material is null. Once a shader is set, _Material returns a
            // material on that shader and gives back the same instance on each read.
            Assert.Null(effect._Material);
            effect.shader = Shader.Find("Hidden/Blur");
            Assert.Same(effect.shader, effect._Material.shader);
            Assert.Same(effect._Material, effect._Material);
            // The test never adds a Camera to the effect's object, yet one is found on it.
            Assert.NotNull(effect.GetComponent<Camera>());
            PlayerLoop.Frame();
            // After one frame has run every component added above, the host screen must show no
            // "[E]" marker.
            Assert.DoesNotContain("[E]", game.Run("screen"));

            // In play, the gem goes to Liam only, and a body part touching a die object is death.
            game.Run("click m_PlayButton", "click m_WonderfullButton", "click Level1/LevelItem(Clone)/m_LevelSelectButton",
                "click Level1/LevelItem(Clone)/m_LevelSelectButton", "press", "wait 0.3", "release");
            GameObject gem = Add<Gem>("TestGem").gameObject;
            // The contact command names two objects. The gem stays active when it touches Ground
            // and is deactivated only when it touches Liam.
            game.Run("contact TestGem Ground");
            Assert.True(gem.activeSelf);
            game.Run("contact TestGem Liam");
            Assert.False(gem.activeSelf);
            Add<ComponentCollisionListener>("TestArm");
            game.Run("contact TestArm Liam");
            // Touching Liam with the arm brings up no score panel within a second. Touching a die
            // object does, and the panel shows a score of 0.
            Assert.DoesNotContain("== ScorePanel", game.Run("wait 1"));
            string screen = game.Run("contact TestArm die", "wait 1");
            Assert.Contains("== ScorePanel", screen);
            Assert.Contains("Score : 0", screen);
        }
    }
}
