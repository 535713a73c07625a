/*
 * Holds the features a step mutes; Add creates the list on demand and skips a feature that is
 * already listed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FeatureMuteData : MonoBehaviour {

    [Tooltip("Features for muting them during one Tutorial-Step")]
    public List<FeatureType> Features;

    public void Add(FeatureType feature) {
        if(Features == null) {
            Features = new List<FeatureType>();
        }

        if (Features.Contains(feature)) {
            return;
        }

        Features.Add(feature);
    }
}
