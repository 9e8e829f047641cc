// Stands in for UnityEngine.Assertions and UnityEngine.ParticleSystemJobs, which src imports but
// never uses: the namespaces exist and hold nothing.
namespace UnityEngine.Assertions { }
namespace UnityEngine.ParticleSystemJobs { }
