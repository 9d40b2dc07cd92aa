/*
 * Plays, stops and tunes a fixed set of particle systems, and can restore their original settings.
 * Awake caches each system's emission rate curve and start lifetime by index. The setters
 * overwrite those values and raise a changed flag, and ResetParticles copies the cache back only
 * when that flag is set. On each enable, the systems play or stop according to _startOnAwake.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{
    #region Fields

        [SerializeField] private ParticleSystem[] _particles;
        [SerializeField] private bool _startOnAwake;

        /// <summary>
        /// These arrays run parallel to _particles by index and are filled once in Awake; they stay
        /// null when that array is empty.
        /// </summary>
        private ParticleSystem.MinMaxCurve[] _cachedEmissionRates;
        private float[] _cachedStartLifeTime;

        private bool _isChanged;

    #endregion


    #region Public Methods


        public void ResetParticles()
        {
            if (_isChanged)
            {
                LoadFromCache();
            }
        }

        public void Enable()
        {
            foreach(ParticleSystem particle in _particles)
            {
                // Passing true also affects child particle systems.
                particle.Play(true);
            }
        }

        public void Disable()
        {
            foreach (ParticleSystem particle in _particles)
            {
                particle.Stop(true);
            }
        }

        public void SetEmissionRate(float rate)
        {
            foreach(ParticleSystem particle in _particles)
            {
                SetEmissionRate(particle, rate);
            }
        }
        public void SetEmissionRate(ParticleSystem particleSystem, float rate)
        {
            if(particleSystem == null)
            {
                return;
            }

            ParticleSystem.EmissionModule emissionModule = particleSystem.emission;
            // MinMaxCurve is a struct, so the edited copy must be assigned back through the module
            // for the change to take effect.
            ParticleSystem.MinMaxCurve minMaxCurve = emissionModule.rate;

            // Equal bounds pin the rate, so a random-between-two-constants setting collapses to
            // the single given value.
            minMaxCurve.constantMax = rate;
            minMaxCurve.constantMin = rate;

            emissionModule.rate = minMaxCurve;
            
            // The flag is set even for a system outside _particles, but a reset only restores the
            // listed systems.
            _isChanged = true;
        }

        public void SetStartLifeTime(float startLifeTime)
        {
            foreach(ParticleSystem particle in _particles)
            {
                SetStartLifeTime(particle, startLifeTime);
            }
        }
        public void SetStartLifeTime(ParticleSystem particleSystem, float startLifeTime)
        {
            if (particleSystem == null)
            {
                return;
            }

            particleSystem.startLifetime = startLifeTime;

            _isChanged = true;
        }

    #endregion


    #region Private Methods


        private void Awake()
        {
            Cache();
        }

        /// <summary>
        /// This runs on every enable, not only the first, so re-enabling the object applies the
        /// play or stop choice again.
        /// </summary>
        private void OnEnable()
        {
            if (_startOnAwake)
            {
                Enable();
            }

            if (!_startOnAwake)
            {
                Disable();
            }
        }


        /// <summary>
        /// With no systems nothing is cached, so a later restore finds null arrays and skips both
        /// values.
        /// </summary>
        private void Cache()
        {
            if(_particles == null || _particles.Length == 0)
            {
                return;
            }

            int particleLength = _particles.Length;

            _cachedEmissionRates = new ParticleSystem.MinMaxCurve[particleLength];
            _cachedStartLifeTime = new float[particleLength];

            for (int i = 0; i < particleLength; i++)
            {
                ParticleSystem particle = _particles[i];

                ParticleSystem.MinMaxCurve emissionRate = particle.emission.rate;
                float startLifeTime = particle.startLifetime;

                _cachedEmissionRates[i] = emissionRate;
                _cachedStartLifeTime[i] = startLifeTime;
            }
        }
        private void LoadFromCache()
        {
            int particlesLength = _particles.Length;

            // This relies on _particles keeping the length and order it had at Awake, because the
            // cache is read by the same index.
            for (int i = 0; i < particlesLength; i++)
            {
                ParticleSystem particle = _particles[i];

                if (_cachedEmissionRates != null && _cachedEmissionRates.Length > 0)
                {
                    ParticleSystem.MinMaxCurve minMaxCurve = _cachedEmissionRates[i];

                    ParticleSystem.EmissionModule emission = particle.emission;
                    emission.rate = minMaxCurve;
                }

                if(_cachedStartLifeTime != null && _cachedStartLifeTime.Length > 0)
                {
                    float startLifeTime = _cachedStartLifeTime[i];

                    particle.startLifetime = startLifeTime;
                }
            }

            // Cleared so that a second reset with no changes in between does nothing.
            _isChanged = false;
        }

    #endregion
}
