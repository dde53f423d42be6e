// Working replacement for FairyGUI's ColorFilter: a 4x5 colour matrix; adjustments multiply into it.
namespace FairyGUI
{
    public class ColorFilter : IFilter
    {
        private float[] matrix = Identity();

        private static float[] Identity()
        {
            return new float[] { 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 0, 1, 0 };
        }

        internal float brightness { get { return matrix[4]; } }

        public void Reset()
        {
            matrix = Identity();
        }

        public void AdjustBrightness(float value)
        {
            Concat(new float[] { 1, 0, 0, 0, value, 0, 1, 0, 0, value, 0, 0, 1, 0, value, 0, 0, 0, 1, 0 });
        }

        // matrix = m x matrix, each row being (r, g, b, a, offset).
        private void Concat(float[] m)
        {
            float[] result = new float[20];
            for (int row = 0; row < 4; row++)
            {
                for (int col = 0; col < 5; col++)
                {
                    float v = col == 4 ? m[row * 5 + 4] : 0;
                    for (int k = 0; k < 4; k++)
                        v += m[row * 5 + k] * matrix[k * 5 + col];
                    result[row * 5 + col] = v;
                }
            }
            matrix = result;
        }
    }
}
