namespace fenrivo
{
    /// <summary>
    /// Test builds only: stands for System.Threading.Thread in the linked installer code (a type of
    /// its own namespace comes before its usings), because asking for a single-threaded COM
    /// apartment, as the progress thread does, throws off Windows. Everything else is the real
    /// thread's.
    /// </summary>
    public sealed class Thread
    {
        private readonly System.Threading.Thread _thread;

        public Thread(System.Threading.ThreadStart start)
        {
            _thread = new System.Threading.Thread(start);
        }

        public bool IsBackground
        {
            get => _thread.IsBackground;
            set => _thread.IsBackground = value;
        }

        public void SetApartmentState(System.Threading.ApartmentState state)
        {
        }

        public void Start() => _thread.Start();

        public void Join() => _thread.Join();

        public static void Sleep(int milliseconds) => System.Threading.Thread.Sleep(milliseconds);
    }
}
