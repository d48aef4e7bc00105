/*
 * Holds a value that the initializer delegate computes on first read or ForceInit. After that the
 * stored result is returned without calling the initializer again.
 */
namespace ElleLia.Helpers
{
    public class LazyValue<T>
    {
        T _value;
        bool _initialized;
        InitializerDelegate _initializer;

        public T Value
        {
            get {
                ForceInit();
                return _value;
            }
            set {
                // Setting counts as initialization, so if a value is set before any read, the
                // initializer is never called.
                _initialized = true;
                _value = value;
            }
        }

        public void ForceInit()
        {
            if (!_initialized) {
                // If the initializer throws, _initialized stays false and the next read calls it
                // again.
                _value = _initializer();
                _initialized = true;
            }
        }

        public LazyValue(InitializerDelegate p_initializer)
        {
            _initializer = p_initializer;
        }

        public delegate T InitializerDelegate();
    }
}
