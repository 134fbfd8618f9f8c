using UnityEngine;

namespace BeastBreaker.Data
{
    /// <summary>
    /// Values by level: values[0] is level 1; past the end it goes on by the last step.
    /// </summary>
    public class LinearTable : ScriptableObject
    {
        public int[] values = new int[0];

        public int Evaluate(int level)
        {
            int last = values.Length - 1;
            if (last < 0)
            {
                return 0;
            }

            int index = Mathf.Max(0, level - 1);
            if (index <= last)
            {
                return values[index];
            }

            int step = last > 0 ? values[last] - values[last - 1] : 0;
            return values[last] + step * (index - last);
        }
    }
}
