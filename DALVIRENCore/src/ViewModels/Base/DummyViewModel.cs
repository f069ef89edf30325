/*
 * Empty view model that ties the base view model to LangModel.
 */
using DALVIREN.Core.Models.CopyWriteModels;

namespace DALVIREN.Core.ViewModels.Base
{
    public class DummyViewModel : BaseViewModel<LangModel>
    {
        public DummyViewModel()
        {
        }
    }
}
