using System;
using System.Collections.Generic;
using System.Globalization;

namespace Infragistics.Olap
{
    /// <summary>
    /// Builds objects of type <typeparamref name="T"/> from the <see cref="OlapComposition"/>
    /// registered for the type of the first object given to <see cref="Resolve"/>, which is the
    /// connection settings or the connection.
    /// </summary>
    /// <typeparam name="T">The type of the objects the container builds.</typeparam>
    public class OlapContainer<T> where T : class
    {
        #region Fields

        private static readonly OlapContainer<T> _instance = new OlapContainer<T>();

        private readonly Dictionary<Type, OlapComposition> _compositions = new Dictionary<Type, OlapComposition>();

        #endregion Fields

        #region Ctors

        private OlapContainer()
        {
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the one container for <typeparamref name="T"/>.
        /// </summary>
        public static OlapContainer<T> Instance
        {
            get
            {
                return _instance;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Registers the composition that builds <typeparamref name="T"/> for the given key type. A
        /// later registration for the same key replaces the earlier one.
        /// </summary>
        /// <param name="key">The type of the settings or connection the composition is for.</param>
        /// <param name="composition">The parts that build the object.</param>
        public void Register(Type key, OlapComposition composition)
        {
            lock (_compositions)
            {
                _compositions[key] = composition;
            }
        }

        /// <summary>
        /// Builds an object of type <typeparamref name="T"/>.
        /// </summary>
        /// <param name="args">The objects the parts are built with. The type of the first one, or
        /// the nearest of its base types, selects the registered composition; the others stand for
        /// the constructor parameters of their type, and every parameter not given is built by the
        /// composition.</param>
        /// <returns>The object built.</returns>
        public T Resolve(params object[] args)
        {
            if (args == null || args.Length == 0 || args[0] == null)
            {
                throw new ArgumentException("The settings or connection that select the composition must be given first.", "args");
            }

            OlapComposition composition = null;
            lock (_compositions)
            {
                for (Type key = args[0].GetType(); key != null && composition == null; key = key.BaseType)
                {
                    _compositions.TryGetValue(key, out composition);
                }
            }

            if (composition == null)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                    "No composition of {0} is registered for {1}.", typeof(T), args[0].GetType()));
            }

            return (T)composition.Build(typeof(T), args);
        }

        #endregion Methods
    }
}
