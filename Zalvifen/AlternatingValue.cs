/*
 * Returns FirstValue on the first read of Next and SecondValue on later reads, counting reads in
 * StepIndex.
 */
using System;
using Microsoft.Win32;

namespace Zalvifen {
public class AlternatingValue {
	public string FirstValue;
    public string SecondValue;
    public int StepIndex;

    public AlternatingValue(string firstValue, string secondValue) {
        FirstValue = firstValue;
        SecondValue = secondValue;
        StepIndex = 0;
    }
	
	public int Index {get {return StepIndex;}}

    public string Next {
        get {return ((StepIndex++) == 0)?FirstValue:SecondValue;}
    }

    /// <summary>
    /// Formatting the object also advances StepIndex.
    /// </summary>
    public override string ToString() {
        return Next;
    }
}
}
