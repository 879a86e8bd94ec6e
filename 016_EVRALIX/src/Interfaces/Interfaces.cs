/*
 * Declares callbacks for forms that accept a model input update or a time change.
 */
using System;
using EVRALIX.EFDC;



namespace EVRALIX.Interfaces{
    public interface IFormInputUpdater{
        void UpdateModelInput(Model model);
    }
    public interface IFormTimeUpdater{
        void UpdateTimeInput(DateTime tDatetime,bool play);
    }
}
