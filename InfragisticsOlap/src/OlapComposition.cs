using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Infragistics.Olap
{
    /// <summary>
    /// Lists the parts that together build a product of an <see cref="OlapContainer{T}"/>, each with
    /// the parameter types of the constructor it is built with. A parameter that the caller does not
    /// supply is built from the part of this composition that stands for its type, so settings lead
    /// to a connection, a connection to a data provider, and a data provider to a view model.
    /// </summary>
    public class OlapComposition
    {
        #region Fields

        private readonly List<KeyValuePair<Type, Type[]>> _parts = new List<KeyValuePair<Type, Type[]>>();

        #endregion Fields

        #region Methods

        /// <summary>
        /// Adds a part to the composition.
        /// </summary>
        /// <typeparam name="T">The type of the part. A part that is only ever supplied by the caller
        /// may be abstract.</typeparam>
        /// <param name="constructorParameterTypes">The parameter types of the constructor the part is
        /// built with; none for a part built with its parameterless constructor.</param>
        public void AddOlapPart<T>(params Type[] constructorParameterTypes)
        {
            _parts.Add(new KeyValuePair<Type, Type[]>(typeof(T), constructorParameterTypes ?? Type.EmptyTypes));
        }

        /// <summary>
        /// Builds the first part that stands for the requested type. Each constructor parameter takes
        /// the first not yet taken argument of its type, in the order given; any other parameter is
        /// built the same way from this composition.
        /// </summary>
        /// <param name="contract">The type the built part must stand for.</param>
        /// <param name="args">The objects supplied by the caller.</param>
        internal object Build(Type contract, object[] args)
        {
            return Build(contract, args, new List<Type>());
        }

        private object Build(Type contract, object[] args, List<Type> building)
        {
            KeyValuePair<Type, Type[]> part = _parts.Find(p => contract.IsAssignableFrom(p.Key) && !building.Contains(p.Key));
            if (part.Key == null)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                    "The composition has no part for {0} and none was supplied.", contract));
            }

            ConstructorInfo constructor = part.Key.IsAbstract
                ? null
                : part.Key.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, part.Value, null);
            if (constructor == null)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                    "The part {0} cannot be built with the listed constructor parameters; it must be supplied.", part.Key));
            }

            // A part under construction is not offered again for its own parameters.
            building.Add(part.Key);
            object[] values = new object[part.Value.Length];
            bool[] taken = new bool[args.Length];
            for (int i = 0; i < part.Value.Length; i++)
            {
                int index = 0;
                while (index < args.Length && (taken[index] || !part.Value[i].IsInstanceOfType(args[index])))
                {
                    index++;
                }

                if (index < args.Length)
                {
                    taken[index] = true;
                    values[i] = args[index];
                }
                else
                {
                    values[i] = Build(part.Value[i], args, building);
                }
            }
            building.Remove(part.Key);

            return constructor.Invoke(values);
        }

        #endregion Methods
    }
}
