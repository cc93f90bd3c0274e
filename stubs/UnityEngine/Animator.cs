// Stand-in of the Unity engine: Animator. No clip plays; it keeps its speed, its controller, its
// parameters and the state last played. Humanoid bones, target matching and IK are absent.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public enum AvatarTarget
    {
        Root,
        Body,
        LeftFoot,
        RightFoot,
        LeftHand,
        RightHand
    }

    public enum AvatarIKGoal
    {
        LeftFoot,
        RightFoot,
        LeftHand,
        RightHand
    }

    public enum HumanBodyBones
    {
        LeftFoot = 5,
        RightFoot = 6
    }

    public struct MatchTargetWeightMask
    {
        public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight) { }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;

        public bool IsName(string name) => name == stateName;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        string stateName;

        public float speed { get; set; } = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetInteger(string name, int value) => integers[name] = value;

        public int GetInteger(string name) => integers.TryGetValue(name, out int value) ? value : 0;

        /// <summary>
        /// Only records the state name, ignoring layer and normalizedTime, and nothing plays; in
        /// Unity the state starts playing.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) => this.stateName = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { stateName = stateName };

        /// <summary>
        /// Always false here, unlike Unity, which reports true while a transition runs.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;

        /// <summary>Null: there is no humanoid avatar.</summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId) => null;

        public void MatchTarget(Vector3 matchPosition, Quaternion matchRotation, AvatarTarget targetBodyPart,
            MatchTargetWeightMask weightMask, float startNormalizedTime, float targetNormalizedTime)
        {
        }

        public void SetIKPositionWeight(AvatarIKGoal goal, float value)
        {
        }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition)
        {
        }
    }
}
