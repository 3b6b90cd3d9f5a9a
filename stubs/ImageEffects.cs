// Stand-in for the Alleza.ImageEffects pixel-shader effects. Their work is done by the renderer on
// the graphics card, which is not rebuilt here: each class only holds, as plain properties, what
// VideoCaptureControl sets on it. No shader code.
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Alleza.ImageEffects
{
    public class InvertEffect : ShaderEffect
    {
    }

    public class BandedSwirlEffect : ShaderEffect
    {
        public Point Center { get; set; }
        public double Bands { get; set; }
        public double Strength { get; set; }
        public double AspectRatio { get; set; }
    }

    public class BloomEffect : ShaderEffect
    {
        public double BloomIntensity { get; set; }
        public double BaseIntensity { get; set; }
        public double BloomSaturation { get; set; }
        public double BaseSaturation { get; set; }
    }

    public class BrightExtractEffect : ShaderEffect
    {
        public double Threshold { get; set; }
    }

    public class ColorKeyAlphaEffect : ShaderEffect
    {
        public Color ColorKey { get; set; }
        public double Tolerance { get; set; }
    }

    public class ColorToneEffect : ShaderEffect
    {
        public double Desaturation { get; set; }
        public double Toned { get; set; }
        public Color LightColor { get; set; }
        public Color DarkColor { get; set; }
    }

    public class ContrastAdjustEffect : ShaderEffect
    {
        public double Brightness { get; set; }
        public double Contrast { get; set; }
    }

    public class DirectionalBlurEffect : ShaderEffect
    {
        public double Angle { get; set; }
        public double BlurAmount { get; set; }
    }

    public class EmbossedEffect : ShaderEffect
    {
        public double Amount { get; set; }
        public double Width { get; set; }
    }

    public class GloomEffect : ShaderEffect
    {
        public double GloomIntensity { get; set; }
        public double BaseIntensity { get; set; }
        public double GloomSaturation { get; set; }
        public double BaseSaturation { get; set; }
    }

    public class GrowablePoissonDiskEffect : ShaderEffect
    {
        public double DiskRadius { get; set; }
        public Size InputSize { get; set; }
    }

    public class MagnifyEffect : ShaderEffect
    {
        public Point Center { get; set; }
        public double Radius { get; set; }
        public double Magnification { get; set; }
        public double AspectRatio { get; set; }
    }

    public class MonochromeEffect : ShaderEffect
    {
        public Color FilterColor { get; set; }
    }

    public class PinchEffect : ShaderEffect
    {
        public Point Center { get; set; }
        public double Radius { get; set; }
        public double Strength { get; set; }
        public double AspectRatio { get; set; }
    }

    public class RippleEffect : ShaderEffect
    {
        public Point Center { get; set; }
        public double Amplitude { get; set; }
        public double Frequency { get; set; }
        public double Phase { get; set; }
        public double AspectRatio { get; set; }
    }

    public class SharpenEffect : ShaderEffect
    {
        public Size InputSize { get; set; }
        public double Amount { get; set; }
    }

    public class SmoothMagnifyEffect : ShaderEffect
    {
        public Point Center { get; set; }
        public double OuterRadius { get; set; }
        public double Magnification { get; set; }
        public double InnerRadius { get; set; }
        public double AspectRatio { get; set; }
    }

    public class SwirlEffect : ShaderEffect
    {
        public Point Center { get; set; }
        public double SpiralStrength { get; set; }
        public double AspectRatio { get; set; }
    }

    public class ToneMappingEffect : ShaderEffect
    {
        public Point VignetteCenter { get; set; }
        public Color FogColor { get; set; }
        public double Defog { get; set; }
        public double Exposure { get; set; }
        public double Gamma { get; set; }
        public double VignetteAmount { get; set; }
        public double VignetteRadius { get; set; }
        public double BlueShift { get; set; }
    }

    public class ToonShaderEffect : ShaderEffect
    {
        public double Levels { get; set; }
    }

    public class ZoomBlurEffect : ShaderEffect
    {
        public Point Center { get; set; }
        public double BlurAmount { get; set; }
    }

    public class OldMovieEffect : ShaderEffect
    {
        public Brush NoiseSampler { get; set; }
        public double NoiseAmount { get; set; }
        public Point RandomCoord1 { get; set; }
        public Point RandomCoord2 { get; set; }
        public double ScratchAmount { get; set; }
        public double Frame { get; set; }
    }

    public class Transition_PixelateInEffect : ShaderEffect
    {
        public Brush Texture2 { get; set; }
        public double Progress { get; set; }
    }

    public class PaperFoldEffect : ShaderEffect
    {
        public double Left { get; set; }
    }

    public class ParametricEdgeDetectionEffect : ShaderEffect
    {
        public Point TextureSize { get; set; }
        public double Threshhold { get; set; }
        public double K00 { get; set; }
        public double K01 { get; set; }
        public double K02 { get; set; }
    }

    public class PivotEffect : ShaderEffect
    {
        public double Left { get; set; }
        public double Edge { get; set; }
    }

    public class SketchPencilStrokeEffect : ShaderEffect
    {
        public double BrushSize { get; set; }
    }

    public class SketchGraniteEffect : ShaderEffect
    {
        public double BrushSize { get; set; }
    }

    public class SplinterEffect : ShaderEffect
    {
        public double SplinterIntensity { get; set; }
        public double Multiplier { get; set; }
        public double Push { get; set; }
    }

    public class TilerEffect : ShaderEffect
    {
        public double VerticalTileCount { get; set; }
        public double HorizontalOffset { get; set; }
        public double HorizontalTileCount { get; set; }
        public double VerticalOffset { get; set; }
    }

    public class TransparentAlternatingPixelsMultipliedEffect : ShaderEffect
    {
        public Point TextureSize { get; set; }
    }

    public class WaveWarperEffect : ShaderEffect
    {
        public double Time { get; set; }
        public double WaveSize { get; set; }
    }

    public class GlassTilesEffect : ShaderEffect
    {
        public Color GroutColor { get; set; }
        public double Tiles { get; set; }
        public double BevelWidth { get; set; }
        public double Offset { get; set; }
    }

    public class FrostyOutlineEffect : ShaderEffect
    {
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public class ApplyTextureMapEffect : ShaderEffect
    {
        public Brush TextureMap { get; set; }
        public double HorizontalSize { get; set; }
        public double HorizontalOffset { get; set; }
        public double VerticalSize { get; set; }
        public double VerticalOffset { get; set; }
        public double Strength { get; set; }
    }

    public class BandsEffect : ShaderEffect
    {
        public double BandDensity { get; set; }
        public double BandIntensity { get; set; }
    }

    public class Transition_WaveEffect : ShaderEffect
    {
        public Brush Texture2 { get; set; }
        public double Progress { get; set; }
    }

    public class ImageMixingEffect : ShaderEffect
    {
        public Brush Texture2 { get; set; }
        public double Progress { get; set; }
    }
}
