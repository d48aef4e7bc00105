using System;

namespace ElleLia.Helpers
{
    /// <summary>
    /// Pool of factory-created objects, with every slot filled up front, that grows by the
    /// recharge size when every slot is in use.
    /// </summary>
    public class MemoryPool<T> where T : class
    {
        readonly Func<T> _factoryMethod;
        readonly int _rechargeSize;

        T[] _pool;
        bool[] _inUse;

        int _capacity;
        int _poolPointer;

        public MemoryPool(int p_initialSize, Func<T> p_factoryMethod, int p_rechargeSize = 12)
        {
            _pool = new T[p_initialSize];
            _inUse = new bool[p_initialSize];
            _factoryMethod = p_factoryMethod;
            _capacity = p_initialSize;
            _rechargeSize = p_rechargeSize;

            InitializeElements();
        }

        /// <summary>
        /// Searches from the last slot handed out. When every slot is in use, the pool grows and one
        /// of the new objects is handed out.
        /// </summary>
        public T Get()
        {
            var newPointer = _poolPointer;

            for (int i = 0; i < _capacity; i++)
            {
                newPointer = (_poolPointer + i) % _capacity;

                if (_inUse[newPointer])
                    continue;

                var returnObject = _pool[newPointer];
                _inUse[newPointer] = true;
                _poolPointer = newPointer;

                return returnObject;
            }

            RechargeElements();
            return Get();
        }

        /// <summary>
        /// Matches by reference. Returns false for objects the pool does not own, and releasing
        /// twice is harmless.
        /// </summary>
        public bool Release(T p_object)
        {
            for (int i = 0; i < _capacity; i++)
            {
                if (_pool[i] != p_object)
                    continue;

                _inUse[i] = false;
                return true;
            }

            return false;
        }

        void InitializeElements()
        {
            for (int i = 0; i < _capacity; i++)
            {
                _pool[i] = _factoryMethod();
                _inUse[i] = false;
            }
        }

        void RechargeElements()
        {
            var auxCapacity = _capacity;
            // Grows by _rechargeSize and fills only the new slots, keeping existing objects and
            // their in-use flags.
            _capacity += _rechargeSize;
            Array.Resize(ref _pool, _capacity);
            Array.Resize(ref _inUse, _capacity);

            for (int i = auxCapacity; i < _capacity; i++)
            {
                _pool[i] = _factoryMethod();
                _inUse[i] = false;
            }
        }
    }
}
