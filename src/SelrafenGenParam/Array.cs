/*
 * Wraps a native parameter array and gives typed access to parameters by name. Each getter looks
 * the name up with GetParam and converts the result with the matching To...Param call.
 * Construction throws with the supplied error code if the pointer is null.
 */
using System;

namespace Velbevik.SelrafenGenParam
{
    public partial class Array
    {
        internal unsafe global::SelrafenGenParam.Array* impl;
        internal unsafe Array(global::SelrafenGenParam.Array* pArray, SelrafenCamErr err)	// this c'tor is only for internal use!!!
        {
            impl = pArray;

            if (impl == null)
            {
				throw new SelrafenCameraException(err);
            }

        }

        public BooleanParam GetBoolean(String name)
        {
			// The getters differ only in the conversion they apply after the shared GetParam
			// lookup.
			return GetParam(name).ToBooleanParam();
        }


        public CommandParam GetCommand(String name)
        {
			return GetParam(name).ToCommandParam();
        }


        public EnumParam GetEnum(String name)
        {
			return GetParam(name).ToEnumParam();
        }


        public FloatParam GetFloat(String name)
        {
			return GetParam(name).ToFloatParam();
        }


        public IntParam GetInt(String name)
        {
			return GetParam(name).ToIntParam();
        }

        public StringParam GetString(String name)
        {
			return GetParam(name).ToStringParam();
        }

        public unsafe void* GetImpl()
        {
            return impl;
        }

    }
}
