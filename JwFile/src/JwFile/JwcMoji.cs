/*
 * Text item based on the JWC data class. FontName always returns the same constant, whatever the
 * item holds.
 */
namespace JwFile
{
	public unsafe partial class JwcMoji : JwcData
	{
		public string FontName => "ＭＳ ゴシック";
	}
}
