/*
 * Pairs string-returning Format calls, optionally given an attribute or a value, with Trim, Upper,
 * Lower, Normalize and FormatAll, which return nothing.
 */
using System;

namespace Zalvifen {
    public interface IStringFormatter {
        String Format(String text);
        String FormatWith(String text, AttributeDef attribute);
        String FormatValue(String text, object value);
        void Trim();
        void Upper();
        void Lower();
        void Normalize();
        void FormatAll(String text, params object[] values);
    }
}
