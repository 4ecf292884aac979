// Stands in for Advanced FPS Counter's CodeStage.AdvancedFPSCounter.CountersData.FPSCounterData (the plug-in is not
// here): the frame rate, measured over half-second intervals; the average is over every interval so far.
namespace CodeStage.AdvancedFPSCounter.CountersData
{
    public class FPSCounterData
    {
        private const float UpdateInterval = 0.5f;

        private int _frames;
        private float _time;
        private float _sum;
        private int _samples;

        public int LastAverageValue { get; private set; }

        internal void Count(float deltaTime)
        {
            _frames++;
            _time += deltaTime;
            if (_time < UpdateInterval)
            {
                return;
            }

            _sum += _frames / _time;
            _samples++;
            LastAverageValue = (int)(_sum / _samples);

            _frames = 0;
            _time = 0f;
        }
    }
}
