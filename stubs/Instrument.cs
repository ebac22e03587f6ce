// Stand-in for the reader platform (Brimerel.MIP.Platform.Domain) and the instrument it drives, not the real platform.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// The measurement methods that an instrument can perform.
    /// </summary>
    [Flags]
    public enum MeasurementMethods
    {
        /// <summary>No method.</summary>
        None = 0,

        /// <summary>Photometric (absorbance) measurement.</summary>
        Photometric = 1
    }

    /// <summary>
    /// The measurement technologies that an instrument has.
    /// </summary>
    [Flags]
    public enum MeasurementTechnologyTypes
    {
        /// <summary>No technology.</summary>
        None = 0,

        /// <summary>Wavelengths selected by optical filters.</summary>
        Filter = 1
    }

    /// <summary>
    /// The ways a wavelength is selected.
    /// </summary>
    public enum FilterTechnologyTypes
    {
        /// <summary>Optical filters.</summary>
        Filter
    }

    /// <summary>
    /// The modules of an instrument that hold filters.
    /// </summary>
    public enum InstrumentModuleType
    {
        /// <summary>The photometric filter cassette.</summary>
        PhotometricCassette
    }

    /// <summary>
    /// The kinds of filter container.
    /// </summary>
    public enum FilterContainerType
    {
        /// <summary>A container whose filters can be changed by the user.</summary>
        Dynamic
    }

    /// <summary>
    /// A filter installed in an instrument.
    /// </summary>
    public class Filter
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the position in its container.
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// Gets or sets the wavelength in nanometres.
        /// </summary>
        public int Wavelength { get; set; }

        /// <summary>
        /// Gets or sets the module that holds the filter.
        /// </summary>
        public InstrumentModuleType Module { get; set; }

        /// <summary>
        /// Gets or sets the container that holds the filter.
        /// </summary>
        public FilterContainerType Container { get; set; }
    }

    /// <summary>
    /// An instrument as the execution engine sees it.
    /// </summary>
    public interface IInstrument
    {
        /// <summary>
        /// Gets the serial number.
        /// </summary>
        string SerialNumber { get; }

        /// <summary>
        /// Gets the measurement methods that the instrument can perform.
        /// </summary>
        MeasurementMethods GetMeasurementMethods();

        /// <summary>
        /// Gets the measurement technologies that the instrument has.
        /// </summary>
        MeasurementTechnologyTypes GetMeasurementTechnologyTypes();

        /// <summary>
        /// Gets every installed filter.
        /// </summary>
        IList<Filter> GetInstrumentFilters();
    }

    /// <summary>
    /// The instrument that a session is made for.
    /// </summary>
    public class Instrument : IInstrument
    {
        private readonly MeasurementMethods measurementMethods;
        private readonly MeasurementTechnologyTypes measurementTechnologyTypes;
        private readonly List<Filter> filters;

        /// <summary>
        /// Initializes a new instance of the <see cref="Instrument" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="measurementMethods">The measurement methods it can perform.</param>
        /// <param name="measurementTechnologyTypes">The measurement technologies it has.</param>
        /// <param name="filters">The installed filters.</param>
        public Instrument( string name, string serialNumber, MeasurementMethods measurementMethods, MeasurementTechnologyTypes measurementTechnologyTypes, IEnumerable<Filter> filters )
        {
            Name = name;
            SerialNumber = serialNumber;
            this.measurementMethods = measurementMethods;
            this.measurementTechnologyTypes = measurementTechnologyTypes;
            this.filters = filters.ToList();
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; }

        /// <inheritdoc />
        public string SerialNumber { get; }

        /// <summary>
        /// Gets the measurement methods that the instrument can perform.
        /// </summary>
        public MeasurementMethods GetMeasurementMethods()
        {
            return measurementMethods;
        }

        /// <summary>
        /// Gets the measurement technologies that the instrument has.
        /// </summary>
        public MeasurementTechnologyTypes GetMeasurementTechnologyTypes()
        {
            return measurementTechnologyTypes;
        }

        /// <summary>
        /// Gets every installed filter.
        /// </summary>
        public IList<Filter> GetInstrumentFilters()
        {
            return filters.ToList();
        }

        /// <summary>
        /// Gets the installed filters held in a module and container.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="container">The container.</param>
        public IList<Filter> GetFilters( InstrumentModuleType module, FilterContainerType container )
        {
            return filters.Where( f => f.Module == module && f.Container == container ).ToList();
        }
    }

    /// <summary>
    /// The engine that runs protocols on the connected instrument.
    /// </summary>
    public interface IExecutionEngine
    {
        /// <summary>
        /// Gets the instrument that is connected.
        /// </summary>
        IInstrument GetActualInstrument();
    }

    /// <summary>
    /// Stand-in for the instrument's execution engine: it drives no device and answers with the
    /// instrument it was given as the connected one.
    /// </summary>
    public class ExecutionEngine : IExecutionEngine
    {
        private readonly IInstrument connectedInstrument;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecutionEngine" /> class.
        /// </summary>
        /// <param name="connectedInstrument">The instrument that is connected.</param>
        public ExecutionEngine( IInstrument connectedInstrument )
        {
            this.connectedInstrument = connectedInstrument;
        }

        /// <inheritdoc />
        public IInstrument GetActualInstrument()
        {
            return connectedInstrument;
        }
    }
}
