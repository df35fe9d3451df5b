// Unity's part of the start: the start scene's nodes (and the main scene's, when it loads), the frame
// loop and the commands of the player and the screen. Used by Program and by the tests.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using MELVILIX;

namespace Start
{
    public static class Boot
    {
        public const float FrameTime = 1f / 60f;
        public static bool QuitRequested => EngineLoop.QuitRequested;

        /// <summary>Starts the game-server stand-in on a free port and points GAME_SERVER at it.</summary>
        public static GameServer.Server StartServer(GameServer.ServerOptions options = null)
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var server = GameServer.Server.Start(port, options ?? GameServer.ServerOptions.FromEnvironment());
            Environment.SetEnvironmentVariable("GAME_SERVER", server.BaseUrl);
            return server;
        }

        /// <summary>The start scene: the nodes App.InitNode looks up under one root.</summary>
        public static GameObject BuildScene()
        {
            var root = new GameObject("Root");
            new GameObject("RoleNode").transform.SetParent(root.transform, false);
            var global = new GameObject("Global");
            global.transform.SetParent(root.transform, false);
            var cameraNode = new GameObject("CameraNode");
            cameraNode.transform.SetParent(root.transform, false);
            var shake = new GameObject("ShakeNode");
            shake.transform.SetParent(cameraNode.transform, false);
            shake.AddComponent<ShakecameraControl>();
            var ctrl = new GameObject("CameraCtrlNode");
            ctrl.transform.SetParent(shake.transform, false);
            ctrl.AddComponent<AutoCam>();
            var anim = new GameObject("AnimNode");
            anim.transform.SetParent(ctrl.transform, false);
            // The camera's boss and vehicle shows (DYAIMonster, the ShockPlay steps) find their
            // mover here, with the animator it plays.
            anim.AddComponent<Animator>();
            anim.AddComponent<MoveToBoss>();
            // The rig's camera sits directly under its pivot (PivotBasedCameraRig).
            var mainCamera = new GameObject("MainCamera");
            mainCamera.transform.SetParent(anim.transform, false);
            mainCamera.AddComponent<Camera>();
            var uiCamera = new GameObject("UICamera");
            uiCamera.transform.SetParent(cameraNode.transform, false);
            uiCamera.AddComponent<Camera>();
            new GameObject("MapNode").transform.SetParent(root.transform, false);
            new GameObject("BulletNode").transform.SetParent(root.transform, false);
            var light = new GameObject("DireLight");
            light.transform.SetParent(root.transform, false);
            light.AddComponent<Light>();
            // Global's Awake needs its sibling nodes in place, so it is added last, as the scene
            // would hold it when loaded.
            global.AddComponent<AudioSourceController>();
            global.AddComponent<Global>();
            UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
            return root;
        }

        static void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
        {
            if (scene.name == "MainScene") BuildMainScene();
            if (scene.name == "ShockScene") BuildShockScene();
        }

        /// <summary>
        /// The main scene's nodes the code looks up: the campsite's world (ControllerNode with its
        /// CampsiteController), whose UINode holds the anchor each building's label follows, and the
        /// ad-box node.
        /// </summary>
        public static GameObject BuildMainScene()
        {
            var node = new GameObject("ControllerNode");
            var uiNode = new GameObject("UINode");
            uiNode.transform.SetParent(node.transform, false);
            var buildingUi = new GameObject("BuildingUI");
            buildingUi.transform.SetParent(uiNode.transform, false);
            foreach (string name in new[] { "zhuting", "yanjiusuo", "junhuoku", "yuansuta", "shipinzhan", "jitan" })
                new GameObject(name).transform.SetParent(buildingUi.transform, false);
            var bns = new GameObject("BnsNode");
            bns.transform.SetParent(node.transform, false);
            var controller = node.AddComponent<CampsiteController>();
            controller.UINode = uiNode;
            controller.BnsNode = bns;
            controller.AllBuilds = new System.Collections.Generic.List<GameObject>();
            return node;
        }

        /// <summary>The tower PvP scene's nodes: one object per room under Rooms, found by the
        /// room's name, and the pathfinding grid under Astar/A.</summary>
        static void BuildShockScene()
        {
            var rooms = new GameObject("Rooms");
            foreach (DYRoomItem room in Global.gApp.gGameData.RoomData.items)
                new GameObject(room.RoomName).transform.SetParent(rooms.transform, false);
            var astar = new GameObject("Astar");
            var grid = new GameObject("A");
            grid.transform.SetParent(astar.transform, false);
            grid.AddComponent<AstarPath>();
        }

        public static void Frame() => EngineLoop.Step(FrameTime);

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds && !QuitRequested; t += FrameTime) Frame();
        }

        /// <summary>Runs one command line; returns the seconds to wait before the next.</summary>
        public static float Command(string line)
        {
            var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return 0;
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "wait":
                    return float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture);
                case "click":
                    // A tap, as on a phone: a touch that the next frame sees, and the UI's click.
                    var go = Find(arg);
                    if (go == null) { Console.WriteLine("click: no active object at " + arg); return 0; }
                    Input.Tap(new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f));
                    if (!ClickDispatcher.Click(go)) Console.WriteLine("click: nothing took the click on " + arg);
                    return 0;
                case "type":
                    // The player types the text (the rest of the line) into the InputField and ends the
                    // edit; the game listens to none of the field's edit events, it reads its text.
                    string path = arg.Split(' ')[0];
                    var field = Find(path)?.GetComponent<InputField>();
                    if (field == null) Console.WriteLine("type: no active input field at " + path);
                    else field.text = arg.Length > path.Length ? arg.Substring(path.Length + 1) : "";
                    return 0;
                case "axis":
                    var xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    ETCInput.SetAxis("Horizontal", float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture));
                    ETCInput.SetAxis("Vertical", float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture));
                    return 0;
                case "key":
                    if (Enum.TryParse<KeyCode>(arg, true, out var key))
                    {
                        Input.SetKey(key, true);
                        Frame();
                        Input.SetKey(key, false);
                    }
                    else Console.WriteLine("key: unknown key " + arg);
                    return 0;
                case "screen":
                    Console.Write(Screen());
                    return 0;
                case "quit":
                    Application.Quit();
                    return 0;
                default:
                    Console.WriteLine("unknown command: " + parts[0]);
                    return 0;
            }
        }

        /// <summary>The active object at PATH: a full path from a root, or a path that starts at any
        /// active object (a panel). A part NAME#N is the N-th active sibling of that name, from 1.</summary>
        public static GameObject Find(string path)
        {
            var parts = path.Split('/');
            foreach (var go in AllActive())
            {
                if (go.name != parts[0].Split('#')[0] || (parts[0].Contains('#') && Child(go.transform.parent, parts[0]) != go.transform)) continue;
                var t = go.transform;
                foreach (string part in parts.Skip(1)) t = t == null ? null : Child(t, part);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        // The child at one part of a path (a root's sibling when parent is null, for NAME#N only),
        // looked up among the children there without making one (as a placeholder's Find would).
        static Transform Child(Transform parent, string part)
        {
            int hash = part.IndexOf('#');
            var siblings = parent == null ? Roots() : Enumerable.Range(0, parent.childCount).Select(parent.GetChild);
            if (hash < 0) return siblings.FirstOrDefault(t => t.name == part);
            return siblings.Where(t => t.name == part.Substring(0, hash) && t.gameObject.activeSelf)
                .ElementAtOrDefault(int.Parse(part.Substring(hash + 1)) - 1);
        }

        static System.Collections.Generic.IEnumerable<GameObject> AllActive()
        {
            var stack = new System.Collections.Generic.Stack<Transform>(Roots().Reverse());
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                if (!t.gameObject.activeSelf) continue;
                yield return t.gameObject;
                for (int i = t.childCount - 1; i >= 0; i--) stack.Push(t.GetChild(i));
            }
        }

        // Every active root object, the ones kept across scene loads included.
        static System.Collections.Generic.IEnumerable<Transform> Roots() =>
            UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null);

        /// <summary>The active object tree: every active root and its active children, each Text's content and each Image's sprite (and a filled one's fill, a faded one's alpha).</summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            foreach (var root in Roots())
                Dump(root, 0, sb);
            return sb.ToString();
        }

        static void Dump(Transform t, int depth, StringBuilder sb)
        {
            if (!t.gameObject.activeSelf) return;
            sb.Append(' ', depth * 2).Append(t.name);
            // GetComponents does not make the blank parts a placeholder answers GetComponent with.
            foreach (var text in t.GetComponents<Text>()) sb.Append(" text=\"").Append(text.text).Append('"');
            foreach (var image in t.GetComponents<Image>())
            {
                if (image.sprite != null) sb.Append(" sprite=").Append(image.sprite.name);
                if (image.type == Image.Type.Filled) sb.Append(" fill=").Append(image.fillAmount.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
                if (image.color.a < 1f) sb.Append(" alpha=").Append(image.color.a.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
            }
            sb.AppendLine();
            for (int i = 0; i < t.childCount; i++) Dump(t.GetChild(i), depth + 1, sb);
        }
    }
}
