namespace Cal.CalIO
{
    public static class CubeDescriptionFactory
    {
        /// <summary>
        /// Null gives null. Only luminance ramps get their own type; every other cube type,
        /// DisplayChain included, is a full cube.
        /// </summary>
        public static ICubeDescription CreateDescription(CubeDescription_XML description)
        {
            if (description == null)
            {
                return null;
            }
            if (description.CubeType == CubeDescriptionTypes.LuminanceRamp)
            {
                return new LuminanceRampCubeDescription(description);
            }
            return new CubeDescription(description);
        }
    }
}
