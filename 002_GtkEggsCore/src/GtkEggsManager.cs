/*
 * Counts button presses on one shared instance and reports an unlocked state once enough presses
 * accumulate; calling Open resets both the count and the state, so counting restarts from zero.
 */
namespace GtkEggs.Core
{
    public class GtkEggsManager
    {
        public GtkEggsManager()
        {
        }

        /// <summary>
        /// Created eagerly with the class, so every caller of Instance shares the same press count
        /// and state.
        /// </summary>
        private static readonly GtkEggsManager _instance = new GtkEggsManager();

        public static GtkEggsManager Instance
        {
            get
            {
                return _instance;
            }
        }

        private int touched;
        private bool isopened;
        private int q1 = 100;
        private int q2 = 200;
        private int touchesToOpen = 100;
        private int q4 = 80;
        private int q5 = 60;
        private int q6 = 50;

        public bool IsOpened
        {
            get
            {
                return isopened;
            }
        }

        public void TouchButtom()
        {
            Add();
        }

        /// <summary>
        /// Clears progress, so IsOpened reads false until touchesToOpen more presses arrive.
        /// </summary>
        public void Open()
        {
            Clean();
        }

        private string _sss = "vendor.example";

        public string S
        {
            get
            {
                return _sss;
            }
        }

        void Add()
        {
            touched += 1;

            // Unlocks on the touchesToOpen-th press (100 by default) and stays unlocked on later
            // presses until Clean resets it.
            if (touched >= touchesToOpen)
            {
                isopened = true;
            }
        }

        void Clean()
        {
            touched = 0;
            isopened = false;
        }
    }
}
