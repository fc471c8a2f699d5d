// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.MultiSampleType, which MonoGame lacks.
namespace Microsoft.Xna.Framework.Graphics
{
    public enum MultiSampleType
    {
        None,
        NonMaskable,
        TwoSamples,
        ThreeSamples,
        FourSamples
    }
}
