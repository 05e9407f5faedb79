// Stand-in for HighlightingSystem (Deep Dream Games): the outline component; keeps its constant highlight on/off and colour.
using UnityEngine;

namespace HighlightingSystem
{
    public class Highlighter : MonoBehaviour
    {
        public void ConstantOn(Color color, float time) { }
        public void ConstantOff(float time) { }
        public void ConstantOnImmediate(Color color) => ConstantOn(color, 0f);
        public void ConstantOffImmediate() => ConstantOff(0f);
    }
}
