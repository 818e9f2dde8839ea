/*
 * Read-only flags that a view model exposes, one per device kind, to say which kind it stands for.
 * The interface itself does not require that only one flag be true.
 */
namespace Trainer.Faceplates.Base.Interfaces
{
    /// <summary>
    /// "Типный" VMs, реализует свойства из Base FaceplateType.
    /// </summary>
    public interface IFaceplateType
    {
        bool IsSPID             { get; }
        /// <summary>
        /// Most flags match one FaceplateTypes member by name, for example IsPump03 for Pump03.
        /// IsAnalogControl and IsDiscreteControl have no member of that name.
        /// </summary>
        bool IsAnalogControl    { get; }
        bool IsDiscreteControl  { get; }
        bool IsElectroValve01   { get; }
        bool IsElectroValve02   { get; }
        bool IsRegValve01       { get; }
        bool IsRegValve02       { get; }
        bool IsRegValve03       { get; }
        bool IsPump01           { get; }
        bool IsPump02           { get; }
        bool IsPump03           { get; }
        bool IsAVO01            { get; }
        bool IsCustomValve01    { get; }
        bool IsLouvers01        { get; }
        bool IsLouvers02        { get; }
        bool IsDso01            { get; }
        bool IsSafe01           { get; }
        bool IsDso02            { get; }
        bool IsPulseValve01     { get; }
    }
}
