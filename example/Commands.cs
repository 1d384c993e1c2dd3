using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Dalmevan.LevelViews;
using History;
using Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// Runs a script, one command a line, as the touch screen, the frame loop and the debug panel
    /// would, and prints what the screen would show:
    /// wait S, press NAME, swipe DX DY S, tap X Y, type NAME TEXT, option NAME [VALUE], show.
    /// </summary>
    public class Commands
    {
        private const int c_DragFrames = 5;

        private readonly TextWriter m_Out;

        public Commands(TextWriter _Out)
        {
            m_Out = _Out;
        }

        public void RunAll(TextReader _Script)
        {
            string line;
            while ((line = _Script.ReadLine()) != null)
                Run(line);
        }

        public void Run(string _Line)
        {
            string[] words = _Line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                return;

            m_Out.WriteLine("> " + string.Join(" ", words));
            switch (words[0])
            {
                case "wait":
                    EngineLoop.Run(Number(words[1]));
                    break;
                case "press":
                    Press(words[1]);
                    break;
                case "swipe":
                    Swipe(new Vector2(Number(words[1]), Number(words[2])), Number(words[3]));
                    break;
                case "tap":
                    Tap(new Vector2(Number(words[1]), Number(words[2])));
                    break;
                case "type":
                    TypeText(words[1], string.Join(" ", words.Skip(2)));
                    break;
                case "option":
                    Option(words[1], words.Length > 2 ? words[2] : null);
                    break;
                case "show":
                    Show();
                    break;
                default:
                    m_Out.WriteLine("unknown command " + words[0]);
                    break;
            }
        }

        private static float Number(string _Word) => float.Parse(_Word, CultureInfo.InvariantCulture);

        /// <summary>
        /// What a tap can reach: an active object under no hidden canvas.
        /// </summary>
        private static bool IsShown(Component _Component)
        {
            if (!_Component.gameObject.activeInHierarchy)
                return false;
            for (Transform parent = _Component.transform; parent != null; parent = parent.parent)
            {
                Canvas canvas = parent.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled)
                    return false;
            }
            return true;
        }

        private static T Shown<T>(string _Name) where T : Behaviour
            => Object.FindObjectsOfType<T>().LastOrDefault(_Item => _Item.name == _Name && _Item.enabled && IsShown(_Item));

        private void Press(string _Name)
        {
            Button button = Shown<Button>(_Name);
            if (button == null)
                m_Out.WriteLine("no button " + _Name + " on screen");
            else if (!button.Click())
                m_Out.WriteLine(_Name + " is not interactable");
            EngineLoop.Frame();
        }

        /// <summary>
        /// A finger down at the screen's centre, dragged over a few frames, held, then lifted.
        /// </summary>
        private void Swipe(Vector2 _Drag, float _Hold)
        {
            var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Input.MoveMouse(centre);
            Input.PressMouse();
            EngineLoop.Frame();
            for (int i = 1; i <= c_DragFrames; i++)
            {
                Input.MoveMouse(centre + _Drag * ((float)i / c_DragFrames));
                EngineLoop.Frame();
            }
            EngineLoop.Run(_Hold);
            Input.ReleaseMouse();
            EngineLoop.Frame();
        }

        private void Tap(Vector2 _Position)
        {
            Input.MoveMouse(_Position);
            Input.PressMouse();
            EngineLoop.Frame();
            Input.ReleaseMouse();
            EngineLoop.Frame();
        }

        private void TypeText(string _Name, string _Text)
        {
            InputField field = Shown<InputField>(_Name);
            if (field == null)
                m_Out.WriteLine("no input field " + _Name + " on screen");
            else
                field.text = _Text;
            EngineLoop.Frame();
        }

        /// <summary>
        /// Sets a debug option, or runs a debug action, of SROptions.Current as the debug panel does.
        /// </summary>
        private void Option(string _Name, string _Value)
        {
            PropertyInfo property = typeof(SROptions).GetProperty(_Name);
            MethodInfo action = typeof(SROptions).GetMethod(_Name, Type.EmptyTypes);
            try
            {
                if (property != null)
                    property.SetValue(SROptions.Current, Convert.ChangeType(_Value, property.PropertyType, CultureInfo.InvariantCulture));
                else if (action != null)
                    action.Invoke(SROptions.Current, null);
                else
                    m_Out.WriteLine("no option " + _Name);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            EngineLoop.Frame();
        }

        // SHOW -------------------------------------------------------------------------------

        private void Show()
        {
            FSMManager fsm = Object.FindObjectOfType<FSMManager>();
            if (fsm == null)
            {
                // Before the first frame only the Preload scene is loaded, and it draws nothing.
                m_Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "blank screen at {0:0.0} s: the Game scene is not loaded yet", Time.time));
                return;
            }
            GameManager game = Object.FindObjectOfType<GameManager>();
            UserInfo user = Object.FindObjectOfType<UserInfo>();
            m_Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "phase {0} at {1:0.0} s (time scale {2:0.##}), cohort {3}, remote {4}",
                fsm.currentPhase, Time.time, Time.timeScale, CyveBex.GetPlayerCohort() ?? "none", RemoteManager.instance.actualCohort));
            HistoryManager history = Object.FindObjectOfType<HistoryManager>();
            m_Out.WriteLine("history " + history.MatchHistory.Count + " matches, win rate " + history.GetHistoryWinRate().ToString("0.00", CultureInfo.InvariantCulture));
            m_Out.WriteLine("score " + game.ScoreTeamA + "-" + game.ScoreTeamB + ", clock " + (game.IsGoldenGoal() ? "+" : "")
                + View<LevelView>.ToMinutes(Math.Abs(game.TimeLeft)) + ", currency " + user.Currency);

            foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>())
            {
                var items = new List<string>();
                foreach (Transform node in canvas.GetComponentsInChildren<Transform>())
                {
                    string item = node != canvas.transform && IsShown(node) ? Describe(node.gameObject) : null;
                    if (item != null)
                        items.Add(item);
                }
                if (items.Count > 0)
                    m_Out.WriteLine("  " + canvas.name + ": " + string.Join(", ", items));
            }
            ShowField();
        }

        /// <summary>
        /// One element of a screen: [button], text "…", input ["…"], slider value, animation <state>,
        /// image:sprite, or (name) for a blank image or object that art would draw.
        /// </summary>
        private static string Describe(GameObject _Object)
        {
            string name = _Object.name;
            Image image = _Object.GetComponent<Image>();
            string sprite = image != null && image.sprite != null ? image.sprite.name : null;
            Button button = _Object.GetComponent<Button>();
            Text text = _Object.GetComponent<Text>();
            TMP_Text tmp = _Object.GetComponent<TMP_Text>();
            Slider slider = _Object.GetComponent<Slider>();
            Animator animator = _Object.GetComponent<Animator>();
            InputField input = _Object.GetComponent<InputField>();
            if (input != null)
                return name + " [\"" + input.text + "\"]";
            if (button != null)
                return "[" + name + (sprite != null ? " " + sprite : "") + (button.interactable ? "]" : " disabled]");
            if (text != null || tmp != null)
            {
                string value = text != null ? text.text : tmp.text;
                return value == "" ? null : name + " \"" + value + "\"";
            }
            if (slider != null)
                return name + " " + slider.value.ToString("0.00", CultureInfo.InvariantCulture);
            if (animator != null)
                return (animator.m_Trigger ?? animator.m_State) == null ? null : name + " <" + (animator.m_Trigger ?? animator.m_State) + ">";
            if (sprite != null)
                return name + ":" + sprite;
            return image != null || (_Object.GetComponent<Behaviour>() == null && _Object.transform.childCount == 0) ? "(" + name + ")" : null;
        }

        /// <summary>
        /// The 3D part of the screen: the ball, the players, the camera, the HUD, the effects and the
        /// cosmetics in sight.
        /// </summary>
        private void ShowField()
        {
            Ball ball = Object.FindObjectOfType<Ball>();
            if (ball != null)
            {
                m_Out.WriteLine("  ball at " + Flat(ball.transform.position) + ", held by " + (ball.Holder ? ball.Holder.name : "nobody")
                    + ", skin " + string.Join(" ", Object.FindObjectsOfType<BallSkin>().Select(_Skin => _Skin.SkinID)));
                BallHUD hud = Object.FindObjectOfType<BallHUD>();
                Transform sign = hud ? hud.transform.Find("GroundSignTransform") : null, marker = hud ? hud.transform.Find("HUDSignVisual") : null;
                if (sign && sign.gameObject.activeSelf)
                    m_Out.WriteLine("  hud: sign under the ball at " + Flat(sign.position));
                if (marker && marker.gameObject.activeSelf)
                    m_Out.WriteLine("  hud: marker at the screen's edge at " + (Vector2)marker.position);
            }
            foreach (Player player in Object.FindObjectsOfType<Player>())
            {
                if (player.PlayerType == PlayerType.Human)
                    m_Out.WriteLine("  you (" + player.name + ") at " + Flat(player.transform.position) + ", " + player.State
                        + ", speed " + player.m_MoveSystem.m_PhysicBody.Speed.ToString("0", CultureInfo.InvariantCulture));
            }
            foreach (Team team in new[] { Team.A, Team.B })
            {
                Player[] players = Object.FindObjectsOfType<Player>().Where(_Player => _Player.Team == team).ToArray();
                if (players.Length > 0)
                    m_Out.WriteLine("  team " + team + " (" + players[0].SkinController.ColorData.name + ", " + players[0].SkinController.SkinData.name + "): "
                        + string.Join(", ", players.GroupBy(_Player => _Player.State).Select(_Group => _Group.Count() + " " + _Group.Key)));
            }
            Camera camera = Camera.main;
            m_Out.WriteLine("  camera at " + camera.transform.position + (camera.transform.parent.localPosition != Vector3.zero ? ", shaking" : "")
                + ", pitch " + string.Join(" ", Object.FindObjectsOfType<Pitch>().Select(_Pitch => _Pitch.PitchID))
                + ", effects " + Object.FindObjectsOfType<SelfDestroy>().Length);
            CharacterSkinController model = Object.FindObjectsOfType<CharacterSkinController>().FirstOrDefault(_Model => _Model.name == "ShopCharacter");
            if (model != null && model.SkinData != null)
                m_Out.WriteLine("  shop model: " + model.ColorData.name + ", " + model.SkinData.name + (model.CelebrationData ? ", " + model.CelebrationData.name : ""));
        }

        private static string Flat(Vector3 _Position) => new Vector2(_Position.x, _Position.z).ToString();
    }
}
