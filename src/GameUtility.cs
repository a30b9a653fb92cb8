/*
 * Static helpers for UI text, touch input and time: comma-grouped numbers, short numbers with
 * k/M/B/T suffixes, tweened counters, a touch-over-UI check, Unix-time seconds and clock-style
 * duration strings. The three ScoreIncrementor overloads follow one pattern and differ only in the
 * text component and an optional prefix. Each of them calls GetTextInInterantionalNumberSystem
 * when commas are requested. GetFormattedTime clears and refills one static StringBuilder on each
 * call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using TMPro;

public class GameUtility
{

    /// <summary>
    /// Shared by every GetFormattedTime call, which empties it at the start instead of allocating a
    /// new builder.
    /// </summary>
    private static System.Text.StringBuilder mStringBuilder = new System.Text.StringBuilder();

    #region International number system.

    /// <summary>
    /// Inserts a comma every three digits, counting from the right, and returns the plain decimal
    /// string unchanged when it has fewer than four characters.
    /// </summary>
    public static string GetTextInInterantionalNumberSystem(long num)
    {
        string result = string.Empty;

        string stringNumber = num.ToString();

        if (stringNumber.Length < 4)
        {
            return stringNumber;
        }

        // Trace for 1234567: i = 4 gives "567,", i = 1 gives "234,567,", and the leading-digit
        // step then adds "1,". For -1234 the leading piece is "-1", which gives "-1,234". The
        // value -123 has four characters, and its i == 1 case yields "-123" with no comma.
        for (int i = stringNumber.Length - 3; i >= 0; i = i - 3)
        {
            if (i >= 0)
            {
                result = result.Insert(0, stringNumber.Substring(i, 3) + ",");
            }

            // Puts the remaining 1 or 2 leading digits in front once the loop can no longer take a
            // full group of three; a lone minus sign takes no comma.
            if (i != 0 && (i - 3) < 0)
            {
                result = result.Insert(0, stringNumber.Substring(0, i) + ((i == 1 && num < 0) ? "" : ","));
            }
        }

        // The first group was inserted with a trailing comma and every later insert went in at
        // index 0, so the last character is always a comma and is dropped here.
        result = result.Substring(0, result.Length - 1);

        return result;
    }

    #endregion

    #region tween score to new score.

    /// <summary>
    /// Tweens the shown number from aFrom to aTo over aTime seconds with an ease-out curve, bound
    /// to the text's GameObject. LeanTween.value works in float, so each update casts back to long.
    /// The completion handler writes aTo itself, so the final text is exact even when float steps
    /// lose precision on large values.
    /// </summary>
    public static void ScoreIncrementor(Text aText, long aFrom, long aTo, float aTime = 1.0f, bool aIsCommaSeperated = true)
    {
        LeanTween.value(aText.gameObject, aFrom, aTo, aTime).setEase(LeanTweenType.easeOutQuad).
            setOnUpdate(
            (float value) =>
            {
                if (aIsCommaSeperated)
                {
                    aText.text = GetTextInInterantionalNumberSystem((long)value);
                }
                else
                {
                    aText.text = ((long)value).ToString();
                }
            })
            .setOnComplete(() =>
            {
                if (aIsCommaSeperated)
                {
                    aText.text = GetTextInInterantionalNumberSystem(aTo);
                }
                else
                {
                    aText.text = aTo.ToString();
                }
            });
    }

    /// <summary>
    /// TextMeshProUGUI version of the same tween, with aPrefix placed before the number on every
    /// update and on completion; a prefix of "x" and a value of 1500 show "x1,500".
    /// </summary>
    public static void ScoreIncrementor(TextMeshProUGUI aText, string aPrefix, long aFrom, long aTo, float aTime = 1.0f, bool aIsCommaSeperated = true)
    {
        LeanTween.value(aText.gameObject, aFrom, aTo, aTime).setEase(LeanTweenType.easeOutQuad).
            setOnUpdate(
            (float value) =>
            {
                if (aIsCommaSeperated)
                {
                    aText.text = aPrefix + GetTextInInterantionalNumberSystem((long)value);
                }
                else
                {
                    aText.text = aPrefix + ((long)value).ToString();
                }
            })
            .setOnComplete(() =>
            {
                if (aIsCommaSeperated)
                {
                    aText.text = aPrefix + GetTextInInterantionalNumberSystem(aTo);
                }
                else
                {
                    aText.text = aPrefix + aTo.ToString();
                }
            });
    }  
    /// <summary>
    /// TextMesh version of the same tween, with no prefix parameter.
    /// </summary>
    public static void ScoreIncrementor(TextMesh aText, long aFrom, long aTo, float aTime = 1.0f, bool aIsCommaSeperated = true)
    {
        LeanTween.value(aText.gameObject, aFrom, aTo, aTime).setEase(LeanTweenType.easeOutQuad).
            setOnUpdate(
            (float value) =>
            {
                if (aIsCommaSeperated)
                {
                    aText.text = GetTextInInterantionalNumberSystem((long)value);
                }
                else
                {
                    aText.text = ((long)value).ToString();
                }
            })
            .setOnComplete(() =>
            {
                if (aIsCommaSeperated)
                {
                    aText.text = GetTextInInterantionalNumberSystem(aTo);
                }
                else
                {
                    aText.text = aTo.ToString();
                }
            });
    }
    #endregion

    /// <summary>
    /// Turns each literal two-character backslash-n sequence into a real newline and leaves other
    /// backslash sequences as they are.
    /// </summary>
    public static string GetEscapeSequenceFormattedText(string aText)
    {
        aText = aText.Replace(@"\n", "\n");
        return aText;
    }

    /// <summary>
    /// Only the first touch counts, and only in the frame it begins; mouse input, later touch
    /// phases and no touch at all return false.
    /// </summary>
    public static bool IsPointerOverGameObject()
    {
        // Check touch over any uGUI
        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began &&
                EventSystem.current.IsPointerOverGameObject(Input.touches[0].fingerId))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Whole seconds elapsed since the Unix epoch in UTC; the int cast drops the fractional part.
    /// </summary>
    public static int CurrentEpochTime()
    {
        DateTime epochStart = (new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));
        return (int)(DateTime.UtcNow - epochStart).TotalSeconds;
    }

    #region Formatting Long Values
    /// <summary>
    /// Shortens a value to at most one decimal place plus a suffix: 1500 gives "1.5k", 2000 gives
    /// "2k", 999999 gives "1.0M", and values under 1000 print as they are.
    /// </summary>
    public static string FormatLongNumber(long aValue)
    {
        if (aValue == 0)
        {
            return "0";
        }

        string[] suffix = { "", "k", "M", "B", "T" };
        // Picks the power of a thousand from the digit count: 999 gives 0, 1000 gives 1 and 1e12
        // gives 4. From 1e15 up, i runs past the suffix table and no suffix is added. A negative
        // value is sized by its digits alone.
        int i = (int)(Math.Log10(Math.Abs((double)aValue)) / 3);
        double unit = Math.Pow(10, i * 3);
        // 999.95 of a unit and up would show as 1000.0, so 999999 takes the next suffix instead.
        if (Math.Abs(aValue / unit) >= 999.95 && i + 1 < suffix.Length)
        {
            i++;
            unit *= 1000;
        }
        string result = string.Empty;

        // The remainder is taken in double. A zero remainder prints the whole quotient with no
        // decimal, so 2000 becomes "2" before the suffix; any other remainder is rounded to one
        // place by F1.
        if ((aValue % unit) == 0)
        {
            result = (aValue / unit).ToString();
        }
        else
        {
            result = (aValue / unit).ToString("F1");
        }

        if (i < suffix.Length)
        {
            result += suffix[i];
        }
        return result;
    }
    #endregion

    /// <summary>
    /// Formats a count of seconds as DD:HH:MM:SS when it reaches a day, HH:MM:SS when it reaches an
    /// hour, and MM:SS otherwise. 3725 gives "01:02:05", 90061 gives "01:01:01:01", and a day count
    /// above 99 prints with more than two digits.
    /// </summary>
    public static string GetFormattedTime(int epochTime)
    {
        TimeSpan timespan = TimeSpan.FromSeconds(epochTime);
        mStringBuilder.Remove(0, mStringBuilder.Length);

        if (timespan.Days > 0)
        {
            mStringBuilder.Append(timespan.Days.ToString("00"));
            mStringBuilder.Append(":");

            // Once days are shown, hours are printed even when zero, so 86405 reads "01:00:00:05".
            if (timespan.Hours >= 0)
            {
                mStringBuilder.Append(timespan.Hours.ToString("00"));
                mStringBuilder.Append(":");
            }
        }
        else
        {
            if (timespan.Hours > 0)
            {
                mStringBuilder.Append(timespan.Hours.ToString("00"));
                mStringBuilder.Append(":");
            }
        }

        mStringBuilder.Append(timespan.Minutes.ToString("00"));
        mStringBuilder.Append(":");
        mStringBuilder.Append(timespan.Seconds.ToString("00"));

        return mStringBuilder.ToString();
    }
}
