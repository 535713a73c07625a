// Stand-in for UnityEngine's Animator, legacy Animation, clips and state machine behaviours: they keep the played state and its start; nothing moves.
using System.Collections.Generic;
namespace UnityEngine
{
    public class AnimationClip : Object { public float length; }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float length { get; internal set; }
        public bool IsName(string name) => this.name == name;
    }
    public struct AnimatorClipInfo { public AnimationClip clip { get; internal set; } }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    // The host plays the controller asset: states (one clip each, named like the state), trigger -> state transitions
    // and the state machine behaviours.
    public class Animator : Behaviour
    {
        public List<AnimationClip> states = new List<AnimationClip>();
        public Dictionary<string, string> triggerTransitions = new Dictionary<string, string>();
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public readonly HashSet<string> triggers = new HashSet<string>();
        AnimationClip current;

        public void Play(string stateName)
        {
            var s = states.Find(c => c.name == stateName);
            if (s == null) { Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName); return; }
            current = s;
            // The state changes at once here, and each behaviour's OnStateEnter runs inside the
            // Play call. In Unity, Play takes effect at the animator's next update, and the state
            // machine callbacks come during that evaluation.
            foreach (var b in behaviours.ToArray()) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
        }
        // Hash 0 restarts the current state, as in Unity; names are not hashed here.
        public void Play(int stateNameHash)
        {
            if (stateNameHash == 0 && current != null) Play(current.name);
            else Debug.LogWarning("Animator.GotoState: State could not be found: " + stateNameHash);
        }
        public void SetTrigger(string name)
        {
            // A trigger with a transition is used up at once here, and the jump happens
            // immediately. In Unity a trigger stays set until the state machine consumes it on a
            // later update.
            if (triggerTransitions.TryGetValue(name, out var to)) { triggers.Remove(name); Play(to); }
            else triggers.Add(name);
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            current == null ? default : new AnimatorStateInfo { name = current.name, length = current.length };
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            current == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = current } };
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        AnimationClip playing;
        float start;

        public bool isPlaying => playing != null && Time.time - start < playing.length;
        public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;
        public bool Play() => Begin(clip);
        public bool Play(string animation)
        {
            var c = clips.TryGetValue(animation, out var named) ? named : clip != null && clip.name == animation ? clip : null;
            if (c != null) return Begin(c);
            Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
            return false;
        }
        bool Begin(AnimationClip c)
        {
            if (c == null) return false;
            playing = c;
            start = Time.time;
            return true;
        }
        public void Stop() => playing = null;
    }
}
