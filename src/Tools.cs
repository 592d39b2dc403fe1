/*
 * Static helpers, mostly for pulling values out of descriptor text such as Key=value, Key=(a,b,c)
 * or nested parenthesised sections. Each ParseKey_ method finds Key by plain substring search from
 * iStart, steps past it and hands the position to a reader: ReadInt, ReadFloat or ReadString. The
 * reader skips leading separators, consumes characters and moves the ref position on, so reads can
 * be chained. ParseToken, with ParseFloat and ParseInt built on it, reads a run of allowed
 * characters starting one character after the key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Tools
{
    private static string DelimiterNumber = "0123456789";

    public static bool IsTouchDevice()
    {
        return true;
    }

    public static int IndexOfChild(Transform Child, Transform Parent = null)
    {
        if (Parent == null)
            Parent = Child.parent;

        for(int i = 0, end = Parent.childCount; i < end; ++i)
        {
            if (Parent.GetChild(i) == Child)
                return i;
        }

        return -1;
    }

    /// <summary>
    /// Skips spaces, commas, '=' and '(', then returns either ")" alone, without moving past it, or
    /// a run of letters, digits, '.' and '_'. Starting at 0 in "Size=(12,4)", successive calls give
    /// "Size", "12", "4", then ")" repeatedly. Any other character, such as '-', gives an empty
    /// string and leaves iStart where it is.
    /// </summary>
    public static string GetNextToken(string Descriptor, ref int iStart)
    {
        string Delimiter = " ,=(";

        int Length = Descriptor.Length;
        while (iStart < Length && Delimiter.IndexOf(Descriptor[iStart]) >= 0)
            iStart++;

        if (iStart >= Length)
            return string.Empty;

        if (Descriptor[iStart] == ')')
            return ")";

        string WordDelimiter = "0123456789._abcdefghijklmnopqrstuvwxyzwABCDEFGHIJKLMNOPQRSTUVWXYZW";

        string Token = string.Empty;
        while (iStart < Length && WordDelimiter.IndexOf(Descriptor[iStart]) >= 0)
        {
            Token += Descriptor[iStart];
            iStart++;
        }
        return Token;
    }

    /// <summary>
    /// Skips every non-digit, then reads one digit run; the sign comes only from the character just
    /// before the first digit. Starting at 0, "x=-12,3" gives -12 with iStart on ','. A '.' is
    /// skipped like any non-digit, so "0.5" reads as 0 and then as 5. With no digits left, the
    /// result is 0 and iStart reaches the end.
    /// </summary>
    public static int ReadInt(string Desc, ref int iStart)
    {
        // first eat all delimiters
        int len = Desc.Length;
        while (iStart < len && DelimiterNumber.IndexOf(Desc[iStart]) < 0)
            iStart ++;

        int Sign = 1;
        if (iStart > 0 && Desc[iStart - 1] == '-')
            Sign = -1;

        int Number = 0;
        int Digit;
        while (iStart < len && (Digit = DelimiterNumber.IndexOf(Desc[iStart])) >= 0)
        {
            Number = Number * 10 + Digit;
            iStart++;
        }

        return Number * Sign;
    }

    /// <summary>
    /// Uses the same skipping and sign rule as ReadInt, plus an optional fraction after '.'.
    /// Successive calls on "(10,0,-5.5)" give 10, 0 and -5.5, but ".5" reads as 5 because the '.'
    /// is skipped before the digits.
    /// </summary>
    public static float ReadFloat(string Desc, ref int iStart)
    {
        // first eat all delimiters
        int len = Desc.Length;
        while (iStart < len && DelimiterNumber.IndexOf(Desc[iStart]) < 0)
            iStart++;

        int Sign = 1;
        if (iStart > 0 && Desc[iStart - 1] == '-')
            Sign = -1;

        float Number = 0;
        int Digit;
        while (iStart < len && (Digit = DelimiterNumber.IndexOf(Desc[iStart])) >= 0)
        {
            Number = Number * 10 + Digit;
            iStart++;
        }

        if (iStart < len && Desc[iStart] == '.')
        {
            iStart++;
            float Factor = 0.1f;
            while (iStart < len && (Digit = DelimiterNumber.IndexOf(Desc[iStart])) >= 0)
            {
                Number += Digit * Factor;
                Factor /= 10f;
                iStart++;
            }
        }

        return Number * Sign;
    }

    /// <summary>
    /// Takes everything between separators, spaces included, and leaves iStart on the next
    /// separator or at the end. With "=,()" from just after Name in "Name=Bob Smith,Age" it gives
    /// "Bob Smith"; if only separators remain, the result is an empty string.
    /// </summary>
    public static string ReadString(string Desc, ref int iStart, string Separator)
    {
        int len = Desc.Length;
        while (iStart < len && Separator.IndexOf(Desc[iStart]) >= 0)
            iStart ++;

        int iEnd = iStart;
        while (iEnd < len && Separator.IndexOf(Desc[iEnd]) < 0)
        {
            iEnd++;
        }

        string Result = Desc.Substring(iStart, iEnd - iStart);
        iStart = iEnd;
        return Result;
    }

    /// <summary>
    /// Key matches any substring, so "Size" also matches inside "MaxSize", and the first match
    /// wins. The Int and Float variants read the first digit run after the key, even when it lies
    /// in a later field, and leave Value untouched when the key is missing.
    /// </summary>
    public static bool ParseKey_Int(string Desc, string Key, ref int Value, int iStart = 0)
    {
        int pos = Desc.IndexOf(Key, iStart);
        if (pos < 0)
            return false;

        pos += Key.Length;
        Value = ReadInt(Desc, ref pos);
        return true;
    }

    public static bool ParseKey_Float(string Desc, string Key, ref float Value, int iStart = 0)
    {
        int pos = Desc.IndexOf(Key, iStart);
        if (pos < 0)
            return false;

        pos += Key.Length;
        Value = ReadFloat(Desc, ref pos);
        return true;
    }

    public static bool ParseKey_String(string Desc, string Key, ref string Value, int iStart = 0, string Separators = "=,()")
    {
        int pos = Desc.IndexOf(Key, iStart);
        if (pos < 0)
            return false;

        pos += Key.Length;
        Value = ReadString(Desc, ref pos, Separators);
        return true;
    }

    /// <summary>
    /// Value becomes true only for the exact text True, and it is set to false even when the key is
    /// missing. The return value says whether any text followed the key, so "Flag=False" returns
    /// true with Value false.
    /// </summary>
    public static bool ParseKey_Bool(string Desc, string Key, ref bool Value, int iStart = 0)
    {
        string ValueStr = string.Empty;
        ParseKey_String(Desc, Key, ref ValueStr, iStart, "=,()");

        Value  = (ValueStr == "True");
        return !string.IsNullOrEmpty(ValueStr);
    }

    /// <summary>
    /// Reads integers until the character at pos is ')'. "Ids=(1,2,3)" gives {1, 2, 3}, with each
    /// read stopping just before the next ',' or ')'. "Ids=()" at the end of the text gives {0},
    /// because ReadInt skips past the ')' and finds no digits.
    /// </summary>
    public static bool ParseKey_IntArray(string Desc, string Key, ref int[] Value, int iStart = 0)
    {
        int pos = Desc.IndexOf(Key, iStart);
        if (pos < 0)
            return false;

        pos += Key.Length;
        List<int> ValueList = new List<int>();

        int end = Desc.Length;
        while(pos < end && Desc[pos] != ')')
        {
            ValueList.Add(ReadInt(Desc, ref pos));
        }
        Value = ValueList.ToArray();

        return true;
    }

    public static bool ParseKey_FloatArray(string Desc, string Key, ref float[] Value, int iStart = 0)
    {
        int pos = Desc.IndexOf(Key, iStart);
        if (pos < 0)
            return false;

        pos += Key.Length;
        List<float> ValueList = new List<float>();

        int end = Desc.Length;
        while (pos < end && Desc[pos] != ')')
        {
            ValueList.Add(ReadFloat(Desc, ref pos));
        }
        Value = ValueList.ToArray();

        return true;
    }

    /// <summary>
    /// Reads three numbers after Key, as in "MinPos=(10,0,-5.5)". Value is left alone when the key
    /// is missing.
    /// </summary>
    public static bool ParseKey_Vector3(string Desc, string Key, ref Vector3 Value, int iStart = 0)
    {
        int pos = Desc.IndexOf(Key, iStart);
        if (pos < 0)
            return false;

        pos += Key.Length;
        // Each read skips ahead to the next digit run, so when fewer than three numbers follow the
        // key, the missing ones come from later text, or are 0 at the end.
        float x = ReadFloat(Desc, ref pos);
        float y = ReadFloat(Desc, ref pos);
        float z = ReadFloat(Desc, ref pos);
        Value = new Vector3(x, y, z);

        return true;
    }

    /// <summary>
    /// For example, "Names=(a,b)" and "Names=('a','b')" give {"a", "b"}, "Names=()" gives none. The loop stops when a read ends on ')'.
    /// </summary>
    public static bool ParseKey_StringArray(string Desc, string Key, ref string[] Value, int iStart = 0, string Separator = "=,()'")
    {
        int pos = Desc.IndexOf(Key, iStart);
        if (pos < 0)
            return false;

        pos += Key.Length;
        List<string> ValueList = new List<string>();

        int end = Desc.Length;
        while (pos < end && "=('".IndexOf(Desc[pos]) >= 0)
            pos++;
        while (pos < end && Desc[pos] != ')')
        {
            string Token = ReadString(Desc, ref pos, Separator);
            if (Token == ")")
                break;

            ValueList.Add(Token);
            // Skipping a closing quote leaves pos on ',' or ')', so a quoted last item ends the
            // loop. Unquoted items keep inner spaces: "(a, b)" gives "a" and " b".
            while (pos < end && Desc[pos] == '\'')
                pos++;
        }
        Value = ValueList.ToArray();

        return true;
    }

    /// <summary>
    /// Starts at the first '(' at or after iStart and returns the text between it and its matching
    /// ')', keeping nested pairs: "Cfg=(A=(1,2),B=3)X" gives "A=(1,2),B=3". No '(' or an empty "()"
    /// gives an empty string; an unclosed '(' gives the rest of the text.
    /// </summary>
    public static string ReadSection(string Desc, int iStart = 0)
    {
        int len = Desc.Length;

        while (iStart < len && Desc[iStart] != '(')
            iStart ++;

        int OpenedBraces = 0;
        int iEnd = iStart;
        for (; iEnd < len; ++iEnd)
        {
            if (Desc[iEnd] == '(')
                OpenedBraces++;
            else
            if (Desc[iEnd] == ')')
                OpenedBraces --;

            if (OpenedBraces <= 0)
                break;
        }

        if (iEnd <= iStart)
            return string.Empty;

        return Desc.Substring(iStart + 1, iEnd - iStart - 1);
    }

    public static string ParseKey_Section(string Desc, string Key, int iStart = 0)
    {
        iStart = Desc.IndexOf(Key, iStart);
        if (iStart < 0)
            return string.Empty;

        return ReadSection(Desc, iStart);
    }

    public static string ParseToken(string SettingsDesc, string Key, string Separator = null, string Include = null)
    {
        int KeyPos = SettingsDesc.IndexOf(Key);
        if (KeyPos < 0)
            return string.Empty;

        KeyPos += Key.Length + 1;

        int SettingsDescLength = SettingsDesc.Length;
        bool SeparatorProvided = !string.IsNullOrEmpty(Separator);
        bool IncludeProvided = !string.IsNullOrEmpty(Include);
        int KeyValuePos = KeyPos;
        // Stops at the first Separator character, or at the first character outside Include when
        // Include is given; with neither given, it reads to the end.
        for (; KeyValuePos < SettingsDescLength && (!SeparatorProvided || Separator.IndexOf(SettingsDesc[KeyValuePos]) < 0) && (!IncludeProvided || Include.IndexOf(SettingsDesc[KeyValuePos]) >= 0); ++KeyValuePos)
        {

        }

        return SettingsDesc.Substring(KeyPos, KeyValuePos - KeyPos);
    }

    public static string ParseString(string SettingsDesc, string Key, int StartingAt = 0)
    {
        Debug.Log("Unimplemented parsing func");
        return string.Empty;
    }

    /// <summary>
    /// Parses with the invariant culture, so '.' is the decimal point whatever the device locale.
    /// '-' is not in the allowed set, so "Speed=-3" gives 0, as do empty or malformed runs such as
    /// "1.2.3".
    /// </summary>
    public static float ParseFloat(string SettingsDesc, string Key)
    {
        string FloatStr = ParseToken(SettingsDesc, Key, "{}", "0123456789.");
        float Value;
        if (!float.TryParse(FloatStr, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out Value))
            return 0;

        return Value;
    }

    public static int ParseInt(string SettingsDesc, string Key)
    {
        string IntStr = ParseToken(SettingsDesc, Key, ".{}", "0123456789");
        int Value;
        if (!int.TryParse(IntStr, out Value))
            return 0;

        return Value;
    }
}
