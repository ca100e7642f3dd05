/// <summary>
/// Kind of a case (CaseTemplate.caseType). The values are also the market tabs that list cases by
/// type (0, 1, 2 and 4; tab 3 lists the souvenir cases). Pattern cases come from the shop and have
/// no market tab.
/// </summary>
public enum CaseType
{
    Normal,
    Sticker,
    Special,
    PatternCase,
    ValueCase
}
