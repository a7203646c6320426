/*
 * Concrete subclass of VuforiaAbstractConfiguration that adds nothing beyond calling the base
 * constructor.
 */
using UnityEngine;
using Vuforia;

namespace Vuforia
{
    public class VuforiaConfiguration : VuforiaAbstractConfiguration
    {
        public VuforiaConfiguration() : base()
        {
        }
    }
}
