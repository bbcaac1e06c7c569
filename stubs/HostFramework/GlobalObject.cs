// Stand-in for the host framework's GlobalObject<T>: one value per culture, with a default culture.
using System.Collections.Generic;
using System.Globalization;

namespace JaldeMex.CustomerSoftware.IdqsFoundations.Internationalization
{
    public class GlobalObject<T>
    {
        private readonly Dictionary<CultureInfo, T> _values = new Dictionary<CultureInfo, T>();
        private readonly CultureInfo _defaultCulture;

        public GlobalObject(CultureInfo defaultCulture, T defaultValue)
        {
            _defaultCulture = defaultCulture;
            _values[defaultCulture] = defaultValue;
        }

        public IEnumerable<CultureInfo> AvailableCultures
        {
            get { return _values.Keys; }
        }

        public T Default
        {
            get { return _values[_defaultCulture]; }
        }

        /// <summary>
        /// The value in that culture; a culture without a value gives the default value.
        /// </summary>
        public T this[CultureInfo culture]
        {
            get
            {
                T value;
                return _values.TryGetValue(culture, out value) ? value : Default;
            }
            set { _values[culture] = value; }
        }

        public override string ToString()
        {
            return Default == null ? string.Empty : Default.ToString();
        }
    }
}
