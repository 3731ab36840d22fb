namespace GarreDor.Common
{
    public static class CommonUtil
    {
        /// <summary>
        /// The number in Value, or 0 when it is not one.
        /// </summary>
        public static int ConvertToInt(string Value)
        {
            int.TryParse(Value, out int Result);
            return Result;
        }

        /// <summary>
        /// The number in Value, or 0 when it is not one.
        /// </summary>
        public static float ConvertTofloat(string Value)
        {
            float.TryParse(Value, out float Result);
            return Result;
        }
    }
}
