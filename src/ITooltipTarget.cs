public interface ITooltipTarget
{
}
