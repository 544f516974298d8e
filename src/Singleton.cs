    /// <summary>
    /// The first Instance read builds T with its parameterless constructor and calls Init, and
    /// later reads return that same object.
    /// </summary>
    public abstract class Singleton<T> where T : Singleton<T> ,new()
    {
        private static T instance;
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                    instance.Init();
                }

                return instance;
            }
        }
        protected abstract void Init();
    }
