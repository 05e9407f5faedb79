// Stand-in for UnityEngine.Animator: keeps its parameters and the state last played; no state machine or pose runs.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public bool IsName(string name) => stateName != null && (name == stateName || name.EndsWith("." + stateName));
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<int, AnimatorStateInfo> current = new Dictionary<int, AnimatorStateInfo>();

        T Get<T>(string name) => parameters.TryGetValue(name, out object v) && v is T t ? t : default;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => Get<bool>(name);
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => Get<float>(name);

        /// <summary>
        /// Ignores normalizedTime and stores layer -1 as layer 0; Unity treats -1 as the first
        /// layer holding that state name.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
            => current[layer < 0 ? 0 : layer] = new AnimatorStateInfo { stateName = stateName };
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => current.TryGetValue(layerIndex, out AnimatorStateInfo s) ? s : default;
        /// <summary>
        /// Always false here; Unity reports true while a layer blends between states.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;

        // Inverse kinematics only shapes the drawn pose, which is not made here.
        public void SetLookAtWeight(float weight) { }
        public void SetLookAtPosition(Vector3 lookAtPosition) { }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
    }
}
