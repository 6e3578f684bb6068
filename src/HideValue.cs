/*
 * Holds an int as the difference of two serialized fields: val2 - val1 when bSwap is set, and val1
 * - val2 otherwise. Each operator decodes its operands through the value property, computes on
 * plain numbers, and wraps the result in a new instance, so the operands stay unchanged. Addition
 * and subtraction copy the left side and then call Add, which shifts one or both fields and
 * sometimes re-splits the whole value through Reset with fresh random numbers.
 */
using System;
using UnityEngine;

[Serializable]
public class HideValue
{
    [SerializeField]
    int val1;
    [SerializeField]
    int val2;
    [SerializeField]
    bool bSwap;
    public HideValue(int v)
    {
        // Zero gets two equal fields, so the difference is zero without calling Reset; any other
        // value is split randomly by Reset.
        if (v == 0) {
            bSwap = true;
            val1 = -3401;
            val2 = -3401;
        } else
            Reset(v);
    }
    public static HideValue operator +(HideValue v1, HideValue v2) {
        // new HideValue(v1) goes through the implicit conversion to int, so the copy gets its own
        // random split and v1 is left untouched.
        HideValue hv = new HideValue(v1);
        hv.Add(v2);
        return hv;
    }
    public static HideValue operator -(HideValue v1, HideValue v2) {
        HideValue hv = new HideValue(v1);
        // -v2 converts v2 to int before negating it, so subtraction is addition of the negated
        // number.
        hv.Add(-v2);
        return hv;
    }
    public static HideValue operator *(HideValue v1, HideValue v2) {
        return new HideValue(v1.value * v2.value);
    }
    public static HideValue operator /(HideValue v1, HideValue v2) {
        // Integer division truncates toward zero and throws DivideByZeroException when the right
        // side decodes to 0.
        return new HideValue(v1.value / v2.value);
    }
    public static bool operator ==(HideValue v1, HideValue v2) {
        return v1.value == v2.value;
    }
    public static bool operator !=(HideValue v1, HideValue v2) {
        return !(v1.value == v2.value);
    }
    public static bool operator >=(HideValue v1, HideValue v2) {
        return v1.value >= v2.value;
    }
    public static bool operator <=(HideValue v1, HideValue v2) {
        return v1.value <= v2.value;
    }
    public static bool operator >(HideValue v1, HideValue v2) {
        return v1.value > v2.value;
    }
    public static bool operator <(HideValue v1, HideValue v2) {
        return v1.value < v2.value;
    }
    //int
    public static HideValue operator +(HideValue v1, int v2) {
        HideValue hv = new HideValue(v1);
        hv.Add(v2);
        return hv;
    }
    public static HideValue operator -(HideValue v1, int v2) {
        HideValue hv = new HideValue(v1);
        hv.Add(-v2);
        return hv;
    }
    public static HideValue operator *(HideValue v1, int v2) {
        return new HideValue(v1.value * v2);
    }
    public static HideValue operator /(HideValue v1, int v2) {
        return new HideValue(v1.value / v2);
    }
    public static bool operator ==(HideValue v1, int v2) {
        return v1.value == v2;
    }
    public static bool operator !=(HideValue v1, int v2) {
        return !(v1.value == v2);
    }
    public static bool operator >=(HideValue v1, int v2) {
        return v1.value >= v2;
    }
    public static bool operator <=(HideValue v1, int v2) {
        return v1.value <= v2;
    }
    public static bool operator >(HideValue v1, int v2) {
        return v1.value > v2;
    }
    public static bool operator <(HideValue v1, int v2) {
        return v1.value < v2;
    }
    public static HideValue operator +(int v1, HideValue v2) {
        HideValue hv = new HideValue(v1);
        hv.Add(v2);
        return hv;
    }
    public static HideValue operator -(int v1, HideValue v2) {
        HideValue hv = new HideValue(v1);
        hv.Add(-v2);
        return hv;
    }
    public static HideValue operator *(int v1, HideValue v2) {
        return new HideValue(v1 * v2.value);
    }
    public static HideValue operator /(int v1, HideValue v2) {
        return new HideValue(v1 / v2.value);
    }
    public static bool operator ==(int v1, HideValue v2) {
        return v1 == v2.value;
    }
    public static bool operator !=(int v1, HideValue v2) {
        return !(v1 == v2.value);
    }
    public static bool operator >=(int v1, HideValue v2) {
        return v1 >= v2.value;
    }
    public static bool operator <=(int v1, HideValue v2) {
        return v1 <= v2.value;
    }
    public static bool operator >(int v1, HideValue v2) {
        return v1 > v2.value;
    }
    public static bool operator <(int v1, HideValue v2) {
        return v1 < v2.value;
    }
    public static implicit operator int(HideValue v) {
        return v.value;
    }
    public static implicit operator HideValue(int x) {
        return new HideValue(x);
    }
    //float
    public static implicit operator float(HideValue v) {
        return v.value;
    }
    /// <summary>
    /// The cast truncates the float, so 2.9f becomes 2 and -2.9f becomes -2.
    /// </summary>
    public static implicit operator HideValue(float x) {
        return new HideValue((int)x);
    }
    public static HideValue operator ++(HideValue v) {
        // Returns a new instance, so v++ rebinds the variable instead of changing an object that
        // other references share.
        return (v + 1);
    }
    public static HideValue operator --(HideValue v) {
        return (v - 1);
    }
    /// <summary>
    /// Mixing with a float gives a plain float, not a HideValue, so no re-encoding happens.
    /// </summary>
    public static float operator * (float v1, HideValue v2) {
        return v1 * v2.value;
    }
    public static float operator *(HideValue v1, float v2) {
        return v1.value * v2;
    }
    public static float operator / (float v1, HideValue v2) {
        return v1 / v2.value;
    }
    public static float operator /(HideValue v1, float v2) {
        return v1.value / v2;
    }
    public override string ToString() {
        return value.ToString();
    }
    /// <summary>
    /// A HideValue or a boxed int compares by decoded value; other types fail the is check on the
    /// last line unless they derive from HideValue, so a boxed float, for example, returns false.
    /// </summary>
    public override bool Equals(object obj) {
        if (obj == null)
            return false;
        Type otp = obj.GetType();
        if (otp == typeof(HideValue))
            return value == (obj as HideValue).value;
        if (otp == typeof(int))
            return value == (int)obj;
        return obj is HideValue && this == (HideValue)obj;
    }
    public override int GetHashCode() {
        // Hashes the decoded value, so equal instances with different field splits hash alike.
        return value.GetHashCode();
    }

    int value {
        get {
            // For example, bSwap true with val1 7 and val2 17 gives 10, and bSwap false with val1
            // 13 and val2 3 also gives 10.
            return bSwap ? val2 - val1 : val1 - val2;
        }
    }
    void Add(int val) {
        // In about a quarter of calls the current value is re-split before the addition, which
        // also flips bSwap.
        float f = UnityEngine.Random.value;
        if (f < 0.25f)
            Reset(value);
        f = UnityEngine.Random.value;
        // The addend goes into val2 alone, into val1 alone, or is split across both, and each
        // branch moves the decoded value by exactly val. For example, with bSwap false, val 5 and
        // a random 0.4, v1 is 2 and v2 is 3: val1 rises by 2 and val2 falls by 3, so val1 - val2
        // grows by 5.
        if (f < 0.333) {
            if (bSwap)
                val2 += val;
            else
                val2 -= val;
        } else if (f > 0.666) {
            if (bSwap)
                val1 -= val;
            else
                val1 += val;
        } else {
            int v1 = (int)(val * UnityEngine.Random.value);
            int v2 = val - v1;
            if (bSwap) {
                val1 -= v1;
                val2 += v2;
            } else {
                val1 += v1;
                val2 -= v2;
            }
        }
    }
    void Reset(int value) {
        // bSwap is flipped first, so each reset also changes which field is subtracted from which.
        bSwap = !bSwap;
        int v = (int)(value * UnityEngine.Random.value);
        // For example, value 10 and a random 0.3 give v 3 and v2 7; with bSwap now true, val1 is 7
        // and val2 is 17, and 17 - 7 is 10.
        int v2 = value - v;
        if (bSwap) {
            val1 = value - v;
            val2 = value + v2;
        } else {
            val1 = value + v;
            val2 = value - v2;
        }
    }
}
