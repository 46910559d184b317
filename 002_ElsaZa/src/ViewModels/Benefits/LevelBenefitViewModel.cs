/*
 * Holds no state or commands beyond what BaseViewModel provides.
 */
namespace ElsaZa.ViewModels.Benefits {
    public class LevelBenefitViewModel : BaseViewModel {
        public LevelBenefitViewModel() {
        }
    }
}
