// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredTypes: plain value holders with the conversions and value equality the scripts use, no encryption.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Holds an int. Converts to and from int implicitly, so it also compares with long and double
    /// through int, and works as a dictionary key by value.
    /// </summary>
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        /// <summary>
        /// Stored as a plain int. The real ObscuredInt can also report a changed value to the
        /// toolkit's cheating detector while it runs, which never happens in this stub.
        /// </summary>
        private int value;

        public ObscuredInt(int _value)
        {
            value = _value;
        }

        public static implicit operator ObscuredInt(int _value)
        {
            return new ObscuredInt(_value);
        }

        public static implicit operator int(ObscuredInt _value)
        {
            return _value.value;
        }

        public static bool operator ==(ObscuredInt _a, ObscuredInt _b)
        {
            return _a.value == _b.value;
        }

        public static bool operator !=(ObscuredInt _a, ObscuredInt _b)
        {
            return _a.value != _b.value;
        }

        public bool Equals(ObscuredInt _other)
        {
            return value == _other.value;
        }

        public override bool Equals(object _obj)
        {
            return _obj is ObscuredInt && Equals((ObscuredInt)_obj);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// Holds a long. Converts to and from long implicitly (an int widens to long first).
    /// </summary>
    [Serializable]
    public struct ObscuredLong : IEquatable<ObscuredLong>
    {
        private long value;

        public ObscuredLong(long _value)
        {
            value = _value;
        }

        public static implicit operator ObscuredLong(long _value)
        {
            return new ObscuredLong(_value);
        }

        public static implicit operator long(ObscuredLong _value)
        {
            return _value.value;
        }

        public bool Equals(ObscuredLong _other)
        {
            return value == _other.value;
        }

        public override bool Equals(object _obj)
        {
            return _obj is ObscuredLong && Equals((ObscuredLong)_obj);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// Holds a double. Converts to and from double implicitly (ints and longs widen to double
    /// first).
    /// </summary>
    [Serializable]
    public struct ObscuredDouble : IEquatable<ObscuredDouble>
    {
        private double value;

        public ObscuredDouble(double _value)
        {
            value = _value;
        }

        public static implicit operator ObscuredDouble(double _value)
        {
            return new ObscuredDouble(_value);
        }

        public static implicit operator double(ObscuredDouble _value)
        {
            return _value.value;
        }

        public bool Equals(ObscuredDouble _other)
        {
            return value.Equals(_other.value);
        }

        public override bool Equals(object _obj)
        {
            return _obj is ObscuredDouble && Equals((ObscuredDouble)_obj);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// Holds a bool. Converts to and from bool implicitly.
    /// </summary>
    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        private bool value;

        public ObscuredBool(bool _value)
        {
            value = _value;
        }

        public static implicit operator ObscuredBool(bool _value)
        {
            return new ObscuredBool(_value);
        }

        public static implicit operator bool(ObscuredBool _value)
        {
            return _value.value;
        }

        public static bool operator ==(ObscuredBool _a, ObscuredBool _b)
        {
            return _a.value == _b.value;
        }

        public static bool operator !=(ObscuredBool _a, ObscuredBool _b)
        {
            return _a.value != _b.value;
        }

        public bool Equals(ObscuredBool _other)
        {
            return value == _other.value;
        }

        public override bool Equals(object _obj)
        {
            return _obj is ObscuredBool && Equals((ObscuredBool)_obj);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// Holds a string. Converts to and from string implicitly; a null string converts to a null
    /// ObscuredString and back.
    /// </summary>
    [Serializable]
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        private string value;

        public ObscuredString(string _value)
        {
            value = _value;
        }

        public static implicit operator ObscuredString(string _value)
        {
            if (_value == null) return null;
            return new ObscuredString(_value);
        }

        public static implicit operator string(ObscuredString _value)
        {
            if (ReferenceEquals(_value, null)) return null;
            return _value.value;
        }

        public static bool operator ==(ObscuredString _a, ObscuredString _b)
        {
            if (ReferenceEquals(_a, _b)) return true;
            if (ReferenceEquals(_a, null) || ReferenceEquals(_b, null)) return false;
            return _a.value == _b.value;
        }

        public static bool operator !=(ObscuredString _a, ObscuredString _b)
        {
            return !(_a == _b);
        }

        public bool Equals(ObscuredString _other)
        {
            return this == _other;
        }

        public override bool Equals(object _obj)
        {
            return Equals(_obj as ObscuredString);
        }

        public override int GetHashCode()
        {
            return value == null ? 0 : value.GetHashCode();
        }

        public override string ToString()
        {
            return value;
        }
    }
}
