public enum BlurType
{
	StandardGauss,
}
