/*
 * Declares a named, categorised interferer identifier that carries utilization statistics, a byte
 * line, start and legacy frequencies, a latitude and longitude, and a list of samples. Methods add
 * samples and legacy frequencies, clone the record, and derive width, normalized height, category
 * index and first-maximum positions. Initialize takes outline inflection data with start and stop
 * indices and a minimum frequency in MHz. ItsId is nullable and read-only.
 */
using System.Collections.Generic;

namespace RalnoVan.InterfererIdentifier.Model
{
  public interface IInterfererIdentifier
  {
    IInterfererCategory ItsCategory { get; set; }

    bool ItsDisplayAllFlag { get; set; }

    int? ItsId { get; }

    IList<float> ItsLegacyFrequencies { get; }

    byte[] ItsLine { get; set; }

    float ItsMaxUtilization { get; set; }

    float ItsMinUtilization { get; set; }

    string ItsName { get; set; }

    IList<IInterfererIdentifierSample> ItsSamples { get; }

    float ItsScaleMhz { get; set; }

    float[] ItsStartFrequencies { get; }

    float ItsStdUtilization { get; set; }

    bool ItsUserDefinedFlag { get; set; }

    double ItsLatitude { get; set; }

    double ItsLongitude { get; set; }

    void AddLegacyFrequency(float frequency);

    void AddSample(IInterfererIdentifierSample sample);

    IInterfererIdentifier Clone();

    int GetCategoryIndex();

    float? GetFirstMaxFreqInMhzForSample(int sampleIndex);

    int? GetLineFirstMaxIndex();

    int GetNormalizedHeightRssi();

    float GetWidthMhz();

    void Initialize(List<int> outlineInflectionData, int startIndex, int stopIndex, float itsMinFrequencyMhz);
  }
}
