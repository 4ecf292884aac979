// Stand-in for the match-3 core (m3core): the moves a target allows.
namespace m3core.v3.impl
{
    public class Limitation
    {
        public int startValue;
        public int currentValue;
        public int takenSteps;

        public Limitation()
        {
        }

        public Limitation(int startValue)
        {
            this.startValue = startValue;
            this.currentValue = startValue;
        }

        /// <summary>
        /// True once a move has been made in this play.
        /// </summary>
        public bool isTakeStep()
        {
            return takenSteps > 0;
        }

        public void takeStep()
        {
            currentValue--;
            takenSteps++;
        }

        public void addSteps(int count)
        {
            currentValue += count;
        }

        public void reset()
        {
            currentValue = startValue;
            takenSteps = 0;
        }
    }
}
