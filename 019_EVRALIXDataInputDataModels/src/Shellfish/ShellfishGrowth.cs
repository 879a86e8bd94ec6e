/*
 * Holds assimilation rates for shellfish growth, with one assimilation entry per algae group.
 */
using System.Collections.Generic;
using FluentValidation;
namespace EVRALIX.Data.InputDataModels.Shellfish
{
    public class ShellfishGrowth
    {
        public List<float> assimilation_of_algaes;

        public float assimilation_of_POC = 0.5f;
        public float growth_efficiency = 0.7f;
        public float assimilation_efficiency = 0.75f;

        /// <summary>
        /// Fills the list with nalgae zeros, e.g. 3 gives [0, 0, 0]; zero or a negative count
        /// leaves it empty.
        /// </summary>
        public ShellfishGrowth(int nalgae)
        {
            assimilation_of_algaes = new List<float>();
            for (int a = 0; a < nalgae; a++)
            {
                assimilation_of_algaes.Add(0.0f);
            }
        }
    }

    public class ShellfishGrowthValidator : AbstractValidator<ShellfishGrowth>
    {
        public ShellfishGrowthValidator()
        {

        }
    }
}
