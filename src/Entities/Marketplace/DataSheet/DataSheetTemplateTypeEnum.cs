/*
 * Lists the kinds of data sheet template that a BusinessItemOutlineContainer records in
 * TemplateType.
 */
namespace AlneDex.Entities.Marketplace.DataSheet
{
    public enum DataSheetTemplateTypeEnum
    {
        FinancialType,
        Finantial,
        LineList,
        CapacidadeTécnica
    }
}
