// Stand-in for Tenkoku Dynamic Sky (Tanuki Digital): the sky's clock, run at timeCompression times real time.
using UnityEngine;

namespace Tenkoku.Core
{
    public class TenkokuModule : MonoBehaviour
    {
        public int currentHour, currentMinute, setHour, useMinute;
        public float timeCompression = 1f;
        public Transform manualCamera;
        float seconds;

        void Update()
        {
            seconds += Time.deltaTime * timeCompression;
            currentMinute += (int)(seconds / 60f);
            seconds %= 60f;
            currentHour = (currentHour + currentMinute / 60) % 24;
            currentMinute %= 60;
        }
    }

    public class TenkokuLightningFX : MonoBehaviour { }
}

namespace Tenkoku.Effects
{
    public class TenkokuSkyFog : MonoBehaviour { }
}
