using PGS325CL;

namespace PGS325Client
{
    /// <summary>
    /// What the report studio needs from the main window: the shared reporter, the bays selected
    /// on the canonical map, slide preview and the report simulator.
    /// </summary>
    public interface IReportExchangeData
    {
        Reporter MasterReporter { get; }

        /// <summary>
        /// 'mac|ip|A0,B17' for the selected controller and its selected bays, or "" when no
        /// controller is selected.
        /// </summary>
        string FetchSelectedSensors();

        void RenderSlide(Slide slide);

        void ToggleSimulate(bool targetSimulate = true);
    }
}
