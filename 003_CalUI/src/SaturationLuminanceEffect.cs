/*
 * Wraps a pixel shader loaded from a resource in the CalUI assembly as a WPF effect with one
 * sampled input and two double parameters. Input maps to sampler register 0. SaturationShift and
 * LuminanceShift feed shader constant registers 0 and 1, and each defaults to 1.0.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace CalUI {
    public class SaturationLuminanceEffect : ShaderEffect {

        public static readonly DependencyProperty InputProperty =
            ShaderEffect.RegisterPixelShaderSamplerProperty("Input", typeof(SaturationLuminanceEffect), 0);

        /// <summary>
        /// PixelShaderConstantCallback copies each newly set value into its register; the default
        /// value alone never triggers it.
        /// </summary>
        public static readonly DependencyProperty SaturationShiftProperty =
            DependencyProperty.Register("SaturationShift", typeof(double), typeof(SaturationLuminanceEffect), new PropertyMetadata(1.0, System.Windows.Media.Effects.ShaderEffect.PixelShaderConstantCallback(0)));

        public static readonly DependencyProperty LuminanceShiftProperty =
            DependencyProperty.Register("LuminanceShift", typeof(double), typeof(SaturationLuminanceEffect), new PropertyMetadata(1.0, PixelShaderConstantCallback(1)));

        public SaturationLuminanceEffect() {
            PixelShader shader = new PixelShader();
            shader.UriSource = new Uri(@"/CalUI;component/Shaders/SaturationLuminanceShader.ps", UriKind.Relative);

            PixelShader = shader;

            // These calls push the current values, including the 1.0 defaults, into the shader.
            // This is needed because the change callbacks run only when a value is set.
            UpdateShaderValue(InputProperty);
            UpdateShaderValue(SaturationShiftProperty);
            UpdateShaderValue(LuminanceShiftProperty);
        }

        public Brush Input {
            get { return (Brush)GetValue(InputProperty); }
            set { SetValue(InputProperty, value); }
        }

        public double SaturationShift {
            get { return (double)GetValue(SaturationShiftProperty); }
            set { SetValue(SaturationShiftProperty, value); }
        }

        public double LuminanceShift {
            get { return (double)GetValue(LuminanceShiftProperty); }
            set { SetValue(LuminanceShiftProperty, value); }
        }
    }
}
