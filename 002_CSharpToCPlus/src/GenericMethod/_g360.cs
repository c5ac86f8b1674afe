/*
 * Holds one method's call signature in read-only properties set once by the constructor: its name,
 * the most and fewest arguments it takes, whether it is static, whether it ends with a params
 * array, and four more flags. MaxArguments, MinArguments and IsStatic give the counts and the
 * static flag under plain names.
 */
using System;
using System.Collections.Generic;

namespace CSharpToCPlusLogic
{
    // The call signature of a method: its name, argument counts and flags.
    internal sealed class _g360
    {
        public string _name { get; }
        public bool Copyright_LorriVik_g361 { get; }
        public bool _g362 { get; }
        public bool _g363 { get; }
        public bool _g364 { get; } // static
        public bool _g365 { get; }
        public int Copyright_LorriVik_g366 { get; } // most arguments
        public int _g367 { get; } // fewest arguments
        public bool HasParamsArray { get; } // ends with a params array

        /// <summary>
        /// The parameters are not in property order: flag3 fills the third boolean property and
        /// flag4 the fifth, and both come after hasParamsArray.
        /// </summary>
        public _g360(string name, bool flag1, bool flag2, bool isStatic, int maxArguments, int minArguments, bool hasParamsArray, bool flag3, bool flag4)
        {
            _name = name;
            Copyright_LorriVik_g361 = flag1;
            _g362 = flag2;
            _g364 = isStatic;
            Copyright_LorriVik_g366 = maxArguments;
            _g367 = minArguments;
            HasParamsArray = hasParamsArray;
            _g363 = flag3;
            _g365 = flag4;
        }

        public int MaxArguments => Copyright_LorriVik_g366;
        public int MinArguments => _g367;
        public bool IsStatic => _g364;
    }
}
