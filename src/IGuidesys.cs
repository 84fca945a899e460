/// <summary>
/// Guide contract: initialising steps, plus a get/set pair for EnumGuideType.
/// </summary>
public interface IGuidesys
{
    void InitStep();
    EnumGuideType GetEnumGuideType();
    void SetEnumGuideType(EnumGuideType Value);
}
