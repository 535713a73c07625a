/*
 * Step data naming the specialization that the bought building must have.
 */
using UnityEngine;

public class SetSpecializationModel : StepModel {

    public Currency Specialization;
}
