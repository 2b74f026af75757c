using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon.Chat;
using UnityEngine;

// The player's typed input and what the screen shows, in words.
public class Commands
{
    readonly TextWriter output;
    readonly Dictionary<string, SimulatedPlayer> peers = new Dictionary<string, SimulatedPlayer>();
    readonly Dictionary<string, SimulatedChatUser> chatUsers = new Dictionary<string, SimulatedChatUser>();
    public bool quit;
    public Commands(TextWriter output) { this.output = output; }

    /// <summary>Runs one command; the seconds the loop should run before the next one.</summary>
    public float Run(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return 0;
        try
        {
            switch (w[0])
            {
                case "ls": List(w.Length > 1 ? Find(w[1]).transform : null); break;
                case "show": Show(); break;
                case "call": Call(Find(w[1]), w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)).Replace("\"\"", "") : null); break;
                case "wait": return float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture);
                case "key": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true), w[2] == "down"); break;
                case "touch":
                    Input.SetTouch(0, new Vector2(float.Parse(w[1]), float.Parse(w[2])), (TouchPhase)Enum.Parse(typeof(TouchPhase), w[3], true));
                    break;
                case "peer": Peer(w); break;
                case "chat": Chat(w, line); break;
                case "quit": quit = true; break;
                default: output.WriteLine("Unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) { output.WriteLine("Error: " + e.Message); }
        return 0;
    }

    // peer open|join <name> [room] · peer spawn <name> <prefab> <x> <y> <z> · peer rpc <name> <viewID> <method> <target> [args] ·
    // peer state <name> <viewID> [values] · peer leave <name> · peer sent (what the player sent to the others)
    void Peer(string[] w)
    {
        switch (w[1])
        {
            case "open": peers[w[2]] = SimulatedPlayer.OpenRoom(w[2], w.Length > 3 ? w[3] : w[2] + "Room/" + System.DateTime.Now.Second); break;
            case "join": peers[w[2]] = SimulatedPlayer.Join(w[2], w.Length > 3 ? w[3] : null); break;
            case "spawn":
                output.WriteLine(w[2] + " spawned " + w[3] + " view " + peers[w[2]].Spawn(w[3], new Vector3(F(w[4]), F(w[5]), F(w[6]))));
                break;
            case "rpc":
                int view = int.Parse(w[3]);
                MethodInfo m = PhotonView.Find(view).GetComponents<MonoBehaviour>()
                    .Select(c => Engine.Methods(c.GetType(), w[4]).FirstOrDefault(x => x.IsDefined(typeof(PunRPC)) && Params(x).Length == w.Length - 6))
                    .First(x => x != null);
                object[] args = Params(m).Select((p, i) => Convert(w[6 + i], p.ParameterType)).ToArray();
                peers[w[2]].Rpc(view, w[4], (PhotonTargets)Enum.Parse(typeof(PhotonTargets), w[5]), args);
                break;
            case "state": peers[w[2]].SendState(int.Parse(w[3]), w.Skip(4).Select(Arg).ToArray()); break;
            case "leave": peers[w[2]].Leave(); peers.Remove(w[2]); break;
            case "sent": foreach (string l in PhotonServer.Sent) output.WriteLine("sent " + l); PhotonServer.Sent.Clear(); break;
        }
    }

    static ParameterInfo[] Params(MethodInfo m) { return m.GetParameters().Where(p => p.ParameterType != typeof(PhotonMessageInfo)).ToArray(); }
    static float F(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }
    static object Convert(string s, Type t)
    {
        if (t == typeof(Vector3)) { string[] v = s.Split(','); return new Vector3(F(v[0]), F(v[1]), F(v[2])); }
        if (t.IsEnum) return Enum.Parse(t, s);
        return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
    }

    // chat <user> connect · chat <user> sub <channel> · chat <user> say <channel> <text> · chat <user> tell <user> <text> ·
    // (`me` names the player, `room` the room's channel) ·
    // chat <user> status <n> · chat <user> friend <user> · chat <user> log (what they received)
    void Chat(string[] w, string line)
    {
        if (w[2] == "connect") { chatUsers[w[1]] = new SimulatedChatUser(w[1]); return; }
        SimulatedChatUser u = chatUsers[w[1]];
        if (w.Length > 3 && w[3] == "me") w[3] = PlayerInformation.GetPlayerNetworkID();
        if (w.Length > 3 && w[3] == "room") w[3] = PhotonNetwork.room.Name;
        string text = string.Join(" ", w.Skip(4));
        switch (w[2])
        {
            case "sub": u.Client.Subscribe(new[] { w[3] }); break;
            case "say": u.Client.PublishMessage(w[3], text); break;
            case "tell": u.Client.SendPrivateMessage(w[3], text); break;
            case "status": u.Client.SetOnlineStatus(int.Parse(w[3])); break;
            case "friend": u.Client.AddFriends(new[] { w[3] }); break;
            case "log": foreach (string l in u.Received) output.WriteLine(w[1] + " got " + l); u.Received.Clear(); break;
        }
    }

    // As an NGUI button's message: the named method on each behaviour of the object, its argument read as the parameter's type.
    void Call(GameObject target, string method, string arg)
    {
        bool found = false;
        foreach (MonoBehaviour b in target.transform.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = Engine.Methods(b.GetType(), method).FirstOrDefault(x => x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            found = true;
            try { m.Invoke(b, arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        if (!found) output.WriteLine("No method " + method + " on " + target.name);
    }

    static object Arg(string s)
    {
        if (int.TryParse(s, out int i)) return i;
        if (float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f)) return f;
        return s;
    }

    // By path ("Menu/Store/Buy") or by name; inactive objects too.
    static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        Transform found = Engine.Objects.Select(g => g.transform).FirstOrDefault(t => t.name == parts[0]);
        for (int i = 1; found != null && i < parts.Length; i++)
            found = found.Cast<Transform>().FirstOrDefault(c => c.name == parts[i]);
        if (found == null) throw new ArgumentException("no object " + path);
        return found.gameObject;
    }

    static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

    void List(Transform parent)
    {
        var items = parent == null ? Engine.Objects.Select(g => g.transform).Where(t => t.parent == null) : parent.Cast<Transform>();
        foreach (Transform t in items)
            output.WriteLine((t.gameObject.activeSelf ? "  " : "- ") + Path(t) + " [" + string.Join(", ", t.GetComponents<Component>().Skip(1).Select(c => c.GetType().Name)) + "]"
                + (t.childCount > 0 ? " +" + t.childCount : "") + " at " + t.position + (t.localScale != Vector3.one ? " scale " + t.localScale : ""));
    }

    void Show()
    {
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (t.GetComponents<MonoBehaviour>().Any(m => m.GetType().Name.EndsWith("Menu") || m.GetType().Name.Contains("Window")))
                output.WriteLine("[" + Path(t) + "]");
            UILabel label = t.GetComponent<UILabel>();
            if (label != null && label.text != "") output.WriteLine("  " + Path(t) + ": " + label.text);
            UISprite sprite = t.GetComponent<UISprite>();
            if (sprite != null && (t.GetComponent<UIButton>() != null || t.GetComponent<UIButtonEffect>() != null))
                output.WriteLine("  " + Path(t) + " <" + sprite.spriteName + ">" + (sprite.color.a < 1 ? " dimmed" : ""));
            UITexture texture = t.GetComponent<UITexture>();
            if (texture != null && texture.mainTexture is Texture2D image) output.WriteLine("  " + Path(t) + " [image of " + image.bytes.Length + " bytes]");
            TMPro.TextMeshPro text = t.GetComponent<TMPro.TextMeshPro>();
            if (text != null && text.text != "") output.WriteLine("  " + Path(t) + ": " + text.text);
            AudioSource audio = t.GetComponent<AudioSource>();
            if (audio != null && audio.isPlaying && audio.loop) output.WriteLine("  " + Path(t) + " plays " + audio.clip?.name);
        }
    }
}
