/*
 * Step data naming the specialization whose upgrade step is tracked.
 */
using UnityEngine;

public class UpgradeSpecializationModel : ProgressStepModel {

    public Currency Specialization;
}
