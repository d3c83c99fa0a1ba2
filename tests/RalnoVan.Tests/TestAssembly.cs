using Xunit;

// The stand-in Wi-Fi adapters are machine-wide and Mono's MEF metadata-view generator is not thread-safe,
// so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
