/*
 * Answers yes-or-no questions about what kind of board piece a cube is, and what game actions it
 * allows, by testing the integer _type code and a few state flags (chained, masked, trapped,
 * power, pan level, flower type). The low-level checks near the bottom each compare _type against
 * fixed codes, or ranges of codes, for one kind or level. The policy methods higher up OR those
 * kind checks into lists that decide dragging, clicking, targeting, spreading, reinitialising and
 * power-cube effects. Lists that look alike still differ by a kind or two, so an edit to one does
 * not carry over to the others. NotifyCubePowerGenEx is the only member here that changes state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class GameCube : MonoBehaviour {

    /*
     * Provide the interface to change current cube to power cube
     * from other piectures generate a power fruits
     */
    public void NotifyCubePowerGenEx(int pType) {
        // The cube becomes a power cube before the engine-wide refresh runs, so
        // UpdateAllCubesPowerTips already sees this cube in its new state.
        ChangeToPowerCube(pType);
        // The flag is set before the refresh for the same reason: the engine update runs with the
        // cube's new state fully in place.
        PowerFruitsLiveOneStepFlag = true;
        GameEngine.GetInstance().UpdateAllCubesPowerTips();
    }

    public bool IsDiamondCube() {
        // Code 64 is the only diamond code; every list below that calls IsDiamondCube depends on
        // this single value.
        if (_type == 64) {
            return true;
        }
        return false;
    }


    /**
    *	Now we use the trick that  two normal cube with a middle foam cube's middle cube 
    *  can be fixed by a fruits. we should treat the middle foam cube as a 
    * non normal cube ,and then two normal cube can not take effect by power fruits. 
    * 	While the cube foam be broken, let the other two normal cubes power fruits effect. 
    */
    public bool IsNonCanStopPowerCubes() {
        // Only the fixed foam codes 702 to 713 count here; the breakable foam codes 666 to 701 and
        // 780 to 785 return false.
        return this.IsFoamCubeFix();
    }

    public bool IsNonShouldDisplayPowerHitEffect() {
        // Seven kinds match. This list is close to IsFixedCubeAndCanNotDestroy, but it has candy
        // pot where that list has hat, so a hat cube still shows the hit effect.
        return this.IsWasherCube() || this.IsPumpkinCube() || this.IsBallSpotCube() || this.IsCandyPotCube() || this.IsCandyBoxCube() || this.IsHoneyPotCube() || this.IsEggyPotCube();
    }

    public bool IsNonCanEnableChainCube() {
        // Mud-trapped cubes are tested through IsTrappedInMudCube, so a cube trapped some other
        // way is not blocked by this check; chained and masked state play no part.
        return this.IsMushroomCube() || this.IsCloudWallCube() || this.IsFlowerCube() || this.IsPumpkinCube() || this.IsHoneyPotCube() || this.IsCandyBoxCube()
               || this.IsCandyPotCube() || this.IsHatCube() || this.IsWindmillCube() || this.IsWasherCube() || this.IsEggyPotCube()
               || this.IsBowlingCubeAll() || this.IsPanCubeAll() || this.IsBearCubeAll() || this.IsBallSpotCube() || this.IsSoapCube() || this.IsFoamCubeFix() || this.IsTrappedInMudCube();
    }

    /*判断一个cube是否可粉碎mud
     *
     */
    public bool IsNonCanDestroyMudCube() {
        // Broader than the chain list: it adds bug, pig, enemy, piggy, eggy, UFO, ball, breakable
        // foam and diamond, so every cube refused a chain here is also refused as a mud breaker.
        return this.IsBugCube() || this.IsMushroomCube() || this.IsCloudWallCube() || this.IsPigCube() || this.IsFlowerCube() || this.IsPumpkinCube() || this.IsHoneyPotCube()
               || this.IsCandyBoxCube() || this.IsCandyPotCube() || this.IsHatCube() || this.IsWindmillCube() || this.IsWasherCube() || this.IsEggyPotCube()
               || this.IsBowlingCubeAll() || this.IsPanCubeAll() || this.IsBearCubeAll() || this.IsBallSpotCube() || this.IsSoapCube() || this.IsEnemyCube() || this.IsPiggyCube()
               || this.IsEggyCube() || this.IsUFOCube() || this.IsBallCube() || this.IsFoamCube() || this.IsFoamCubeFix() || this.IsDiamondCube() || this.IsTrappedInMudCube();
    }

    public bool IsNonCanIncreaseByKingPowerCube() {
        // Returns true only when every guard passes. Example: an unchained, unmasked, non-power
        // cube of type 3 gives true, while the same cube with type 8 fails the final range test
        // and gives false.
        if (this.IsChained()) {
            return false;
        }

        // Masked cubes are refused before the type test, so even a type 1 to 7 cube gives false
        // while masked.
        if (this.IsMusked()) {
            return false;
        }

        if (this.IsPowerCube()) {
            return false;
        }

        // Only codes 1 through 7 pass; every special-kind code, such as 27 or 64, falls outside
        // this range.
        return (this._type >= 1 && this._type <= 7);
    }

    public bool IsNonCanDestroyByKingPowerCube(int powerCubeType) {
        // The local is a constant false, so none of the Debug.Log calls below run; setting it to
        // true traces which check ended the method.
        bool debug = false;
        if (debug) {
            Debug.Log("GameCube  IsNonCanDestroyByKingPowerCube  enter [" + this._xCo + "," + this._yCo + "]");
        }

        // Checks run in order and the first match returns true. The type-specific checks that
        // follow take powerCubeType, so the same cube can block one power colour and not another.
        if (this.IsPowerButterFly()) {
            if (debug) {
                Debug.Log("GameCube  IsNonCanDestroyByKingPowerCube  power butterfly");
            }
            return true;
        }

        // See IsFlowerOfCubeType: a flower with no colour of its own blocks every powerCubeType.
        if (this.IsFlowerOfCubeType(powerCubeType)) {
            if (debug) {
                Debug.Log("GameCube  IsNonCanDestroyByKingPowerCube  flower cube");
            }
            return true;
        }

        if (this.IsCandyPotOfCubeType(powerCubeType)) {
            if (debug) {
                Debug.Log("GameCube  IsNonCanDestroyByKingPowerCube  candy pot");
            }
            return true;
        }

        if (this.IsHatOfCubeType(powerCubeType)) {
            if (debug) {
                Debug.Log("GameCube  IsNonCanDestroyByKingPowerCube  hat cube");
            }
            return true;
        }

        // A normal foam code (780 to 785) blocks any powerCubeType, while a coloured foam blocks
        // only its own group number.
        if (this.IsFoamOfCubeType(powerCubeType)) {
            if (debug) {
                Debug.Log("GameCube  IsNonCanDestroyByKingPowerCube  foam cube");
            }
            return true;
        }

        // Pan matching goes through the level-to-type mapping in IsPanOfCubeType, so the pan
        // level, not _type, decides the answer.
        if (this.IsPanOfCubeType(powerCubeType)) {
            if (debug) {
                Debug.Log("GameCube  IsNonCanDestroyByKingPowerCube  pan cube");
            }
            return true;
        }

        // These kinds block whatever the power type is. Chained or masked state also blocks here,
        // unlike the earlier type-specific checks.
        if (this.IsWasherCube() || this.IsMushroomCube() || this.IsEggyPotCube() || this.IsBallSpotCube() || this.IsSoapCube() || this.IsPumpkinCube()
            || this.IsHoneyPotCube() || this.IsCandyBoxCube() || this.IsPigCube() || this.IsEnemyCube() || this.IsPiggyCube()
            || this.IsEggyCube() || this.IsUFOCube() || this.IsFoamCubeFix() || this.IsCloudWallCube() || this.IsChained() || this.IsMusked()) {
            return true;
        }

        if (debug) {
            Debug.Log("GameCube  IsNonCanDestroyByKingPowerCube  leave false");
        }
        // Reached only when no check matched, meaning the king power cube may destroy this cube.
        return false;
    }

    /*
        判断是否需要重新初始化        
    */
    public bool IsNonCanReinitCube() {
        // Adds chained, masked, bomb and diamond to the fixed kinds, so any cube that reports true
        // here keeps its current type.
        return this.IsBugCube() || this.IsFlowerCube() || this.IsWasherCube() || this.IsEggyPotCube() || this.IsBowlingCubeAll() || this.IsPanCubeAll() || this.IsBearCubeAll()
               || this.IsBallSpotCube() || this.IsSoapCube() || this.IsPumpkinCube() || this.IsHoneyPotCube() || this.IsCandyBoxCube() || this.IsCandyPotCube() || this.IsWindmillCube() || this.IsHatCube()
               || this.IsPigCube() || this.IsEnemyCube() || this.IsPiggyCube() || this.IsEggyCube() || this.IsUFOCube() || this.IsBallCube() || this.IsMushroomCube() || this.IsFoamCube() || this.IsFoamCubeFix()
               || this.IsCloudWallCube() || this.IsDiamondCube() || this.IsChained() || this.IsMusked() || this.IsBombCube() || this.IsTrappedInMudCube();
    }

    /*
*	@brief : determine the cube wether draggable ,
*/
    public bool IsNonDraggingCube() {
        // Compared with IsNonDraggableCube below, this list also refuses ball and diamond cubes;
        // the other entries are the same.
        return this.IsBugCube() || this.IsEnemyCube() || this.IsPiggyCube() || this.IsEggyCube() || this.IsUFOCube() || this.IsBallCube() || this.IsMushroomCube() || this.IsFoamCube() || this.IsFoamCubeFix()
               || this.IsCloudWallCube() || this.IsFlowerCube() || this.IsWasherCube() || this.IsEggyPotCube() || this.IsBowlingCubeAll() || this.IsPanCubeAll() || this.IsBearCubeAll()
               || this.IsBallSpotCube() || this.IsSoapCube() || this.IsPigCube() || this.IsPumpkinCube() || this.IsHoneyPotCube() || this.IsCandyBoxCube() || this.IsCandyPotCube()
               || this.IsWindmillCube() || this.IsHatCube() || this.IsChained() || this.IsMusked() || this.IsDiamondCube() || this.IsTrappedInMudCube();
    }

    /*
     *	@brief : determine the cube wether clickable ,
     */
    public bool IsNonClickableCube() {
        // Unlike both drag checks, chained and diamond state are not listed, so a chained or
        // diamond cube can be clickable while not draggable.
        return this.IsBugCube() || this.IsFlowerCube() || this.IsWasherCube() || this.IsEggyPotCube() || this.IsBowlingCubeAll() || this.IsPanCubeAll()
               || this.IsBearCubeAll() || this.IsBallSpotCube() || this.IsSoapCube() || this.IsEnemyCube() || this.IsPiggyCube() || this.IsEggyCube() || this.IsUFOCube()
               || this.IsBallCube() || this.IsPumpkinCube() || this.IsHoneyPotCube() || this.IsCandyBoxCube() || this.IsCandyPotCube() || this.IsWindmillCube() || this.IsHatCube()
               || this.IsPigCube() || this.IsMusked() || this.IsMushroomCube() || this.IsFoamCube() || this.IsTrappedInMudCube() || this.IsFoamCubeFix() || this.IsCloudWallCube();
    }

    /*
     *	@brief : determine the cube wether draggable ,the old method 
     */
    public bool IsNonDraggableCube() {
        // The same list as IsNonDraggingCube without ball and diamond, so those two kinds are
        // draggable by this test only.
        return this.IsBugCube() || this.IsFlowerCube() || this.IsWasherCube() || this.IsEggyPotCube() || this.IsBowlingCubeAll() || this.IsPanCubeAll() || this.IsBearCubeAll()
               || this.IsBallSpotCube() || this.IsSoapCube() || this.IsEnemyCube() || this.IsPiggyCube() || this.IsEggyCube() || this.IsUFOCube() || this.IsPumpkinCube()
               || this.IsHoneyPotCube() || this.IsCandyBoxCube() || this.IsCandyPotCube() || this.IsWindmillCube() || this.IsHatCube() || this.IsPigCube() || this.IsChained() || this.IsMusked()
               || this.IsMushroomCube() || this.IsFoamCube() || this.IsFoamCubeFix() || this.IsCloudWallCube() || this.IsTrappedInMudCube();
    }


    /*
     *	@brief : determine the cube should set to bug , if it could not bug itself
     *  , we should determine with this interface firstly 
     */
    public bool IsNonBugCanDuplicateCube() {
        // This is among the widest lists: it refuses power, egg, bomb and type-6 cubes, and any
        // cube whose Trapped flag is set, whatever the trap type.
        return this.IsBugCube() || this.IsPowerCube() || this.IsFlowerCube() || this.IsWasherCube() || this.IsEggyPotCube() || this.IsBowlingCubeAll() || this.IsPanCubeAll() || this.IsBearCubeAll()
               || this.IsBallSpotCube() || this.IsSoapCube() || this.IsPumpkinCube() || this.IsHoneyPotCube() || this.IsCandyBoxCube() || this.IsCandyPotCube() || this.IsWindmillCube() || this.IsHatCube()
               || this.IsEnemyCube() || this.IsPiggyCube() || this.IsEggyCube() || this.IsUFOCube() || this.IsBallCube() || this.IsPigCube() || this.IsMushroomCube() || this.IsFoamCube() || this.IsFoamCubeFix()
               || this.IsCloudWallCube() || this.IsDiamondCube() || this.IsChained() || this.IsEggCube() || this.IsMusked() || this.IsBombCube() || this._type == 6 || this.Trapped;
    }

    public bool IsNonSpreadIceCanSpreadCube() {
        // The same kinds as IsNonBugCanDuplicateCube, except that bug and chained cubes are not
        // refused here.
        return this.IsPowerCube() || this.IsFlowerCube() || this.IsWasherCube() || this.IsEggyPotCube() || this.IsBowlingCubeAll() || this.IsPanCubeAll() || this.IsBearCubeAll() || this.IsBallSpotCube()
               || this.IsSoapCube() || this.IsPumpkinCube() || this.IsHoneyPotCube() || this.IsCandyBoxCube() || this.IsCandyPotCube() || this.IsWindmillCube() || this.IsHatCube() || this.IsEnemyCube()
               || this.IsPiggyCube() || this.IsEggyCube() || this.IsUFOCube() || this.IsBallCube() || this.IsPigCube() || this.IsMushroomCube() || this.IsFoamCube() || this.IsFoamCubeFix() || this.IsCloudWallCube()
               || this.IsDiamondCube() || this.IsEggCube() || this.IsMusked() || this.IsBombCube() || this._type == 6 || this.Trapped;
    }

    /*
     *	@brief : determine the cube wether could move to mask cube when be picked
     */
    public bool IsNonMuskCanMoveCube() {
        // Matches IsNonBugCanDuplicateCube except that masked cubes and type 6 are not refused.
        return this.IsBugCube() || this.IsPowerCube() || this.IsFlowerCube() || this.IsWasherCube() || this.IsEggyPotCube() || this.IsBowlingCubeAll() || this.IsPanCubeAll() || this.IsBearCubeAll()
               || this.IsBallSpotCube() || this.IsSoapCube() || this.IsPumpkinCube() || this.IsHoneyPotCube() || this.IsCandyBoxCube() || this.IsCandyPotCube() || this.IsWindmillCube() || this.IsHatCube()
               || this.IsEnemyCube() || this.IsPiggyCube() || this.IsEggyCube() || this.IsUFOCube() || this.IsBallCube() || this.IsPigCube() || this.IsMushroomCube() || this.IsFoamCube() || this.IsFoamCubeFix()
               || this.IsCloudWallCube() || this.IsDiamondCube() || this.IsEggCube() || this.IsBombCube() || this.IsChained() || this.Trapped;
    }

    public bool IsNonButterFlyCanTargetCube() {
        // Two state checks come first: a cube already being destroyed, or one that is a super-bomb
        // power, is refused whatever its kind. Bug, flower, washer, mushroom and foam kinds are
        // not listed, so a butterfly may target them.
        return this.IsPowerSuperBomb() || this.IsDestroying() || this.IsEggyPotCube() || this.IsBowlingCubeAll() || this.IsPanCubeAll() || this.IsBearCubeAll() || this.IsHoneyPotCube()
               || this.IsCandyBoxCube() || this.IsCandyPotCube() || this.IsWindmillCube() || this.IsHatCube() || this.IsEggyCube() || this.IsUFOCube() || this.IsPigCube() || this.IsCloudWallCube()
               || this.IsDiamondCube() || this.IsBombCube() || this.IsChained() || this.Trapped;
    }

    /*判断是否可以让小猪移动的cube
     */
    public bool IsNonPiggyCanMoveCube() {
        // Refuses types 6 and 7 and any cube whose PiggyTarget flag is already set; masked state
        // is not checked.
        return this.IsBugCube() || this.IsPowerCube() || this.IsFlowerCube() || this.IsWasherCube() || this.IsEggyPotCube() || this.IsBowlingCubeAll() || this.IsPanCubeAll() || this.IsBearCubeAll()
               || this.IsBallSpotCube() || this.IsSoapCube() || this.IsPumpkinCube() || this.IsHoneyPotCube() || this.IsCandyBoxCube() || this.IsCandyPotCube() || this.IsWindmillCube() || this.IsHatCube()
               || this.IsEnemyCube() || this.IsPiggyCube() || this.IsEggyCube() || this.IsUFOCube() || this.IsBallCube() || this.IsPigCube() || this.IsMushroomCube() || this.IsFoamCube() || this.IsFoamCubeFix()
               || this.IsCloudWallCube() || this.IsDiamondCube() || this.GetCubeType() == 7 || this.GetCubeType() == 6 || this.IsEggCube() || this.IsBombCube() || this.IsChained() || this.PiggyTarget || this.Trapped;
    }

    public bool IsNonBoosterCanDestroy() {
        // Only diamond and windmill cubes match.
        return this.IsDiamondCube() || this.IsWindmillCube() || this.IsDiamondCube();
    }

    public bool IsNonBoosterCanUse() {
        // Gives the same answer as IsNonBoosterCanDestroy for every cube.
        return this.IsDiamondCube() || this.IsWindmillCube() || this.IsDiamondCube();
    }

    public bool IsNonRocketPowerObstacle() {
        // The conditional operator binds more loosely than ||, so this reads (chained or masked) ?
        // false : (fix foam or ball). Example: a chained ball cube gives false, and an unchained,
        // unmasked ball cube gives true.
        return this.IsChained() || this.IsMusked() ? false : (this.IsFoamCubeFix() || this.IsBallCube());
    }

    public bool IsNonCanChangeToMushroom() {
        // Refuses type 7 but not type 6, together with masked, chained and trapped cubes.
        return this.IsBugCube() || this.IsPowerCube() || this.IsFlowerCube() || this.IsWasherCube() || this.IsEggyPotCube() || this.IsBowlingCubeAll() || this.IsPanCubeAll()
               || this.IsBearCubeAll() || this.IsBallSpotCube() || this.IsSoapCube() || this.IsPumpkinCube() || this.IsHoneyPotCube() || this.IsCandyBoxCube() || this.IsCandyPotCube() || this.IsWindmillCube() || this.IsHatCube()
               || this.IsEnemyCube() || this.IsPiggyCube() || this.IsEggyCube() || this.IsUFOCube() || this.IsBallCube() || this.IsPigCube() || this.IsMushroomCube() || this.IsFoamCube()
               || this.IsFoamCubeFix() || this.IsCloudWallCube() || this.IsDiamondCube() || this.GetCubeType() == 7 || this.IsEggCube() || this.IsBombCube() || this.IsChained() || this.IsMusked() || this.Trapped;
    }

    public bool IsNonNormalCubeWithTarget() {
        // A narrower list: it leaves out power, enemy, piggy, eggy, UFO, ball, diamond, egg, bomb,
        // chained and masked, and tests only mud trapping rather than any trap.
        return this.IsBugCube() || this.IsPigCube() || this.IsFlowerCube() || this.IsWasherCube() || this.IsEggyPotCube() || this.IsBowlingCubeAll() || this.IsPanCubeAll()
               || this.IsBearCubeAll() || this.IsBallSpotCube() || this.IsSoapCube() || this.IsPumpkinCube() || this.IsHoneyPotCube() || this.IsCandyBoxCube() || this.IsCandyPotCube() || this.IsWindmillCube() || this.IsHatCube()
               || this.IsMushroomCube() || this.IsFoamCube() || this.IsFoamCubeFix() || this.IsCloudWallCube() || this.IsTrappedInMudCube();
    }

    public bool IsNonNormalMuskCube() {
        // Refuses masked and trapped cubes and type 7, but not chained cubes or type 6.
        return this.IsBugCube() || this.IsPowerCube() || this.IsFlowerCube() || this.IsWasherCube() || this.IsEggyPotCube() || this.IsBowlingCubeAll() || this.IsPanCubeAll()
               || this.IsBearCubeAll() || this.IsBallSpotCube() || this.IsSoapCube() || this.IsPumpkinCube() || this.IsHoneyPotCube() || this.IsCandyBoxCube() || this.IsCandyPotCube() || this.IsWindmillCube() || this.IsHatCube()
               || this.IsEnemyCube() || this.IsPiggyCube() || this.IsEggyCube() || this.IsUFOCube() || this.IsBallCube() || this.IsPigCube() || this.IsMushroomCube() || this.IsFoamCube() || this.IsFoamCubeFix()
               || this.IsCloudWallCube() || this.GetCubeType() == 7 || this.IsDiamondCube() || this.IsEggCube() || this.IsBombCube() || this.IsMusked() || this.Trapped;
    }

    public bool IsNonBossTargetCube() {
        // Refuses both types 6 and 7, along with chained, masked and trapped cubes.
        return this.IsBugCube() || this.IsPowerCube() || this.IsFlowerCube() || this.IsWasherCube() || this.IsEggyPotCube() || this.IsBowlingCubeAll() || this.IsPanCubeAll()
               || this.IsBearCubeAll() || this.IsBallSpotCube() || this.IsSoapCube() || this.IsPumpkinCube() || this.IsHoneyPotCube() || this.IsCandyBoxCube() || this.IsCandyPotCube() || this.IsWindmillCube() || this.IsHatCube()
               || this.IsEnemyCube() || this.IsPiggyCube() || this.IsEggyCube() || this.IsUFOCube() || this.IsBallCube() || this.IsPigCube() || this.IsMushroomCube() || this.IsFoamCube() || this.IsFoamCubeFix()
               || this.IsCloudWallCube() || this.GetCubeType() == 7 || this.GetCubeType() == 6 || this.IsDiamondCube() || this.IsEggCube() || this.IsChained() || this.IsBombCube() || this.IsMusked() || this.Trapped;
    }

    public bool IsNonNormalTargetForFruitR() {
        // Unlike IsNonNormalTargetCube, chained and trapped cubes are not refused and only type 7
        // is listed, not type 6.
        return this.IsBugCube() || this.IsPowerCube() || this.IsFlowerCube() || this.IsWasherCube() || this.IsEggyPotCube() || this.IsBowlingCubeAll() || this.IsPanCubeAll()
               || this.IsBearCubeAll() || this.IsBallSpotCube() || this.IsSoapCube() || this.IsPumpkinCube() || this.IsHoneyPotCube() || this.IsCandyBoxCube() || this.IsCandyPotCube() || this.IsWindmillCube() || this.IsHatCube()
               || this.IsEnemyCube() || this.IsPiggyCube() || this.IsEggyCube() || this.IsUFOCube() || this.IsBallCube() || this.IsPigCube() || this.IsMushroomCube() || this.IsFoamCube() || this.IsFoamCubeFix()
               || this.IsCloudWallCube() || this.GetCubeType() == 7 || this.IsDiamondCube() || this.IsEggCube() || this.IsBombCube() || this.IsMusked();
    }

    public bool IsNonNormalTargetCube() {
        // Refuses both types 6 and 7, together with chained, masked and trapped state.
        return this.IsBugCube() || this.IsPowerCube() || this.IsFlowerCube() || this.IsWasherCube() || this.IsEggyPotCube() || this.IsBowlingCubeAll() || this.IsPanCubeAll() || this.IsBearCubeAll()
               || this.IsBallSpotCube() || this.IsSoapCube() || this.IsPumpkinCube() || this.IsHoneyPotCube() || this.IsCandyBoxCube() || this.IsCandyPotCube() || this.IsWindmillCube() || this.IsHatCube()
               || this.IsEnemyCube() || this.IsPiggyCube() || this.IsEggyCube() || this.IsUFOCube() || this.IsBallCube() || this.IsChained() || this.IsPigCube() || this.IsMushroomCube() || this.IsFoamCube()
               || this.IsFoamCubeFix() || this.IsCloudWallCube() || this.GetCubeType() == 7 || this.GetCubeType() == 6 || this.IsDiamondCube() || this.IsEggCube() || this.IsBombCube() || this.IsMusked() || this.Trapped;
    }

    public bool IsNonMudTargetCube() {
        // Twelve container-like kinds only; chained, masked and trapped cubes are not refused.
        return this.IsWasherCube() || this.IsEggyPotCube() || this.IsBowlingCubeAll() || this.IsPanCubeAll() || this.IsBearCubeAll() || this.IsBallSpotCube() || this.IsSoapCube() || this.IsPumpkinCube()
               || this.IsCandyBoxCube() || this.IsCandyPotCube() || this.IsHatCube() || this.IsHoneyPotCube();
    }

    public bool IsFixedCube() {
        // Each kind here falls into exactly one of the two methods below, so editing one of those
        // lists means editing this one as well.
        return this.IsBugCube() || this.IsFlowerCube() || this.IsWasherCube() || this.IsEggyPotCube() || this.IsBowlingCubeAll() || this.IsPanCubeAll()
               || this.IsBearCubeAll() || this.IsBallSpotCube() || this.IsSoapCube() || this.IsPumpkinCube() || this.IsHoneyPotCube() || this.IsCandyBoxCube()
               || this.IsCandyPotCube() || this.IsWindmillCube() || this.IsHatCube() || this.IsPigCube() || this.IsChained() || this.IsMusked() || this.IsMushroomCube() || this.IsFoamCube() ||
               this.IsFoamCubeFix() || this.IsCloudWallCube() || this.IsTrappedInMudCube();
    }

    public bool IsFixedCubeAndCanNotDestroy() {
        // The seven fixed kinds that are not in IsFixedCubeAndCanDestroy.
        return this.IsWasherCube() || this.IsEggyPotCube() || this.IsBallSpotCube() || this.IsPumpkinCube() || this.IsHoneyPotCube() || this.IsCandyBoxCube() || this.IsHatCube();
    }

    public bool IsFixedCubeAndCanDestroy() {
        // The other sixteen fixed kinds, including chained, masked and mud-trapped cubes.
        return this.IsBugCube() || this.IsFlowerCube() || this.IsBowlingCubeAll() || this.IsPanCubeAll() || this.IsBearCubeAll() || this.IsSoapCube()
               || this.IsCandyPotCube() || this.IsWindmillCube() || this.IsPigCube() || this.IsChained() || this.IsMusked() || this.IsMushroomCube() || this.IsFoamCube()
               || this.IsFoamCubeFix() || this.IsCloudWallCube() || this.IsTrappedInMudCube();
    }

    public bool IsTrappedInMudCube() {
        // Both conditions must hold: a cube trapped by another trap type, or one that has a mud
        // trap type while _trapped is false, gives false.
        if ((this._trapped) && (this._trappedType == TRAPPED_TYPE_IN_MUD)) {
            return true;
        }

        return false;
    }
  /*
   * 
   * 
   * 判断是否是各种各样的cube
   *  
   *  
   */

    public bool IsBugCube() {
        // Code 27 is the only bug code.
        if (this._type == 27) {
            return true;
        }
        return false;
    }

    public bool IsMushroom1() {
        // The five mushroom levels use the consecutive codes 8 to 12, one per method.
        if (this._type == 8) {
            return true;
        }
        return false;
    }

    public bool IsMushroom2() {
        if (this._type == 9) {
            return true;
        }
        return false;
    }

    public bool IsMushroom3() {
        if (this._type == 10) {
            return true;
        }
        return false;
    }

    public bool IsMushroom4() {
        if (this._type == 11) {
            return true;
        }
        return false;
    }

    public bool IsMushroom5() {
        if (this._type == 12) {
            return true;
        }
        return false;
    }

    public bool IsMushroomCube() {
        // The union of IsMushroom1 through IsMushroom5.
        if (
            (this._type == 8) ||
            (this._type == 9) ||
            (this._type == 10) ||
            (this._type == 11) ||
            (this._type == 12)) {
            return true;
        }
        return false;
    }

    public bool IsHatCube() {
        // Six coloured hat codes, 753 to 758, plus the normal hat code 788.
        if (
            (this._type == 753) ||
            (this._type == 754) ||
            (this._type == 755) ||
            (this._type == 756) ||
            (this._type == 757) ||
            (this._type == 758) ||
            (this._type == 788)) {
            return true;
        }
        return false;
    }

    public bool IsHatOfCubeType(int targetType) {
        // A normal hat matches any targetType. For the others, code 752+n matches only targetType
        // n. Example: code 755 with targetType 3 gives true, and with targetType 4 gives false.
        if (this.IsHatCubeNormal()) {
            return true;
        }

        // Each branch tests only its own targetType, so a targetType outside 1 to 6 matches only
        // the normal hat.
        if (targetType == 1) {
            if (this.IsHatCube1()) {
                return true;
            }
        }

        if (targetType == 2) {
            if (this.IsHatCube2()) {
                return true;
            }
        }

        if (targetType == 3) {
            if (this.IsHatCube3()) {
                return true;
            }
        }

        if (targetType == 4) {
            if (this.IsHatCube4()) {
                return true;
            }
        }

        if (targetType == 5) {
            if (this.IsHatCube5()) {
                return true;
            }
        }

        if (targetType == 6) {
            if (this.IsHatCube6()) {
                return true;
            }
        }

        // Reached for a non-hat cube, or for a coloured hat whose colour differs from targetType.
        return false;
    }

    public bool IsHatCubeNormal() {
        if (this._type == 788) {
            return true;
        }
        return false;
    }

    public bool IsHatCube1() {
        if (this._type == 753) {
            return true;
        }
        return false;
    }

    public bool IsHatCube2() {
        if (this._type == 754) {
            return true;
        }
        return false;
    }

    public bool IsHatCube3() {
        if (this._type == 755) {
            return true;
        }
        return false;
    }

    public bool IsHatCube4() {
        if (this._type == 756) {
            return true;
        }
        return false;
    }

    public bool IsHatCube5() {
        if (this._type == 757) {
            return true;
        }
        return false;
    }

    public bool IsHatCube6() {
        if (this._type == 758) {
            return true;
        }
        return false;
    }

    /*
     *	@brief : determine the cube wether have candypot in terms of different level
     */
    public bool IsCandyPotOfCubeType(int targetType) {
        // There is no colour-neutral case, unlike hats and foam, so a targetType outside 1 to 6
        // always gives false.
        if (targetType == 1) {
            if (this.IsCandyPotCube1()) {
                return true;
            }
        }

        if (targetType == 2) {
            if (this.IsCandyPotCube2()) {
                return true;
            }
        }

        if (targetType == 3) {
            if (this.IsCandyPotCube3()) {
                return true;
            }
        }

        if (targetType == 4) {
            if (this.IsCandyPotCube4()) {
                return true;
            }
        }

        if (targetType == 5) {
            if (this.IsCandyPotCube5()) {
                return true;
            }
        }

        if (targetType == 6) {
            if (this.IsCandyPotCube6()) {
                return true;
            }
        }

        // Reached when the candy pot check for targetType fails or targetType has no branch.
        return false;
    }

    public bool IsFoamOfCubeType(int targetType) {
        // A normal foam (780 to 785) matches any targetType. Coloured foam group n covers codes
        // 666+6(n-1) through 671+6(n-1). Example: code 680 is in group 3, so targetType 3 gives
        // true.
        if (this.IsFoamCubeNormal()) {
            return true;
        }

        if (targetType == 1) {
            if (this.IsFoamCube1()) {
                return true;
            }
        }

        if (targetType == 2) {
            if (this.IsFoamCube2()) {
                return true;
            }
        }

        if (targetType == 3) {
            if (this.IsFoamCube3()) {
                return true;
            }
        }

        if (targetType == 4) {
            if (this.IsFoamCube4()) {
                return true;
            }
        }

        if (targetType == 5) {
            if (this.IsFoamCube5()) {
                return true;
            }
        }

        if (targetType == 6) {
            if (this.IsFoamCube6()) {
                return true;
            }
        }

        return false;
    }

    public bool IsFlowerOfCubeType(int targetType) {
        // Cubes that are not flowers never match, whatever the target.
        if (this.IsFlowerCube() == false) {
            return false;
        }

        // A flower with a zero or negative FlowerCubeType matches every targetType.
        if (this.FlowerCubeType <= 0) {
            return true;
        }

        // Target 7 also matches flower type 4; the final equality test still lets a flower of type
        // 7 match target 7.
        if (targetType == 7) {
            if (this.FlowerCubeType == 4) {
                return true;
            }
        }
        
        // Targets 32 to 35 all match flower type 6, so one type-6 flower responds to four target
        // values.
        if (targetType == 32) {
            if (this.FlowerCubeType == 6) {
                return true;
            }
        }

        if (targetType == 33) {
            if (this.FlowerCubeType == 6) {
                return true;
            }
        }

        if (targetType == 34) {
            if (this.FlowerCubeType == 6) {
                return true;
            }
        }

        if (targetType == 35) {
            if (this.FlowerCubeType == 6) {
                return true;
            }
        }

        // Otherwise the flower and target values must be equal. Example: FlowerCubeType 2 with
        // targetType 2 gives true, and with targetType 3 gives false.
        return (this.FlowerCubeType == targetType);
    }

    public int GetPanOfCubeType() {
        // Maps pan level to cube type: 6→1, 5→6, 4→2, 3→3, 2→4, 1→5. A non-pan cube, or a level
        // outside 1 to 6, returns the default 1.
        int cubeType = 1;
        if (!this.IsPanCubeAll()) return cubeType;
        
        if (this._panLevel == 6) {
            cubeType = 1;
        }
        
        if (this._panLevel == 5) {
            cubeType = 6;
        }
        
        if (this._panLevel == 4) {
            cubeType = 2;
        }
          
        if (this._panLevel == 3) {
            cubeType = 3;
        }
          
        if (this._panLevel == 2) {
            cubeType = 4;
        }
        
        if (this._panLevel == 1) {
            cubeType = 5;
        }

        return cubeType;
    }
    
    public bool IsPanOfCubeType(int targetType) {
        // Uses the same level mapping as GetPanOfCubeType, with one difference: a pan whose level
        // is outside 1 to 6 gives false here, while GetPanOfCubeType reports it as type 1.
        bool ret = false;
        if (!this.IsPanCubeAll())
            return ret;
        
        // Example: a pan at level 6 matches targetType 1 only; at level 5 it matches targetType 6.
        if (targetType == 1) {
            if (this._panLevel == 6) {
                ret = true;
            }
        }
        
        if (targetType == 6) {
            if (this._panLevel == 5) {
                ret = true;
            }
        }
        
        if (targetType == 2) {
            if (this._panLevel == 4) {
                ret = true;
            }
        }
          
        if (targetType == 3) {
            if (this._panLevel == 3) {
                ret = true;
            }
        }
          
        if (targetType == 4) {
            if (this._panLevel == 2) {
                ret = true;
            }
        }
        
        if (targetType == 5) {
            if (this._panLevel == 1) {
                ret = true;
            }
        }

        // Every branch only sets ret, so at most one branch can turn it true; any other targetType
        // leaves ret false.
        return ret;
    }
    
    public bool IsFoamCube() {
        // Forty-two codes: the contiguous run 666 to 701 (six groups of six) plus the normal foams
        // 780 to 785. The fixed foams 702 to 713 are excluded.
        if (
            (this._type == 666) ||
            (this._type == 667) ||
            (this._type == 668) ||
            (this._type == 669) ||
            (this._type == 670) ||
            (this._type == 671) ||
            (this._type == 672) ||
            (this._type == 673) ||
            (this._type == 674) ||
            (this._type == 675) ||
            (this._type == 676) ||
            (this._type == 677) ||
            (this._type == 678) ||
            (this._type == 679) ||
            (this._type == 680) ||
            (this._type == 681) ||
            (this._type == 682) ||
            (this._type == 683) ||
            (this._type == 684) ||
            (this._type == 685) ||
            (this._type == 686) ||
            (this._type == 687) ||
            (this._type == 688) ||
            (this._type == 689) ||
            (this._type == 690) ||
            (this._type == 691) ||
            (this._type == 692) ||
            (this._type == 693) ||
            (this._type == 694) ||
            (this._type == 695) ||
            (this._type == 696) ||
            (this._type == 697) ||
            (this._type == 698) ||
            (this._type == 699) ||
            (this._type == 700) ||
            (this._type == 701) ||
            (this._type == 780) ||
            (this._type == 781) ||
            (this._type == 782) ||
            (this._type == 783) ||
            (this._type == 784) ||
            (this._type == 785)
        ) {
            return true;
        }

        return false;
    }

    public bool IsFoamCubeLevel1() {
        // A foam's level is its position within its group of six. Level k is code 665+k+6(g-1) for
        // groups g 1 to 6, plus normal code 779+k. Here that gives 666, 672, 678, 684, 690, 696
        // and 780.
        if (
            (this._type == 666) ||
            (this._type == 672) ||
            (this._type == 678) ||
            (this._type == 684) ||
            (this._type == 690) ||
            (this._type == 696) ||
            (this._type == 780)
        ) {
            return true;
        }

        return false;
    }

    public bool IsFoamCubeLevel2() {
        if (
            (this._type == 667) ||
            (this._type == 673) ||
            (this._type == 679) ||
            (this._type == 685) ||
            (this._type == 691) ||
            (this._type == 697) ||
            (this._type == 781)
        ) {
            return true;
        }

        return false;
    }

    public bool IsFoamCubeLevel3() {
        // Level 3 example: code 680 is third in group 3 (678 to 683), so both IsFoamCube3 and
        // IsFoamCubeLevel3 are true for it.
        if (
            (this._type == 668) ||
            (this._type == 674) ||
            (this._type == 680) ||
            (this._type == 686) ||
            (this._type == 692) ||
            (this._type == 698) ||
            (this._type == 782)
        ) {
            return true;
        }

        return false;
    }

    public bool IsFoamCubeLevel4() {
        if (
            (this._type == 669) ||
            (this._type == 675) ||
            (this._type == 681) ||
            (this._type == 687) ||
            (this._type == 693) ||
            (this._type == 699) ||
            (this._type == 783)
        ) {
            return true;
        }

        return false;
    }
    
    public bool IsFoamCubeLevel5() {
        if (
            (this._type == 670) ||
            (this._type == 676) ||
            (this._type == 682) ||
            (this._type == 688) ||
            (this._type == 694) ||
            (this._type == 700) ||
            (this._type == 784)
        ) {
            return true;
        }

        return false;
    }

    public bool IsFoamCubeLevel6() {
        // Level 6 holds the last code of each group of six, plus normal code 785.
        if (
            (this._type == 671) ||
            (this._type == 677) ||
            (this._type == 683) ||
            (this._type == 689) ||
            (this._type == 695) ||
            (this._type == 701) ||
            (this._type == 785)
        ) {
            return true;
        }

        return false;
    }

    public bool IsFoamCubeNormal() {
        // These six codes match any power type in IsFoamOfCubeType; code 779+k is at level k.
        if (
            (this._type == 780) ||
            (this._type == 781) ||
            (this._type == 782) ||
            (this._type == 783) ||
            (this._type == 784) ||
            (this._type == 785)
        ) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube1() {
        // Group 1 is the first run of six codes; groups 2 to 6 follow, each shifted up by 6.
        if (
            (this._type == 666) ||
            (this._type == 667) ||
            (this._type == 668) ||
            (this._type == 669) ||
            (this._type == 670) ||
            (this._type == 671)
        ) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube2() {
        if (
            (this._type == 672) ||
            (this._type == 673) ||
            (this._type == 674) ||
            (this._type == 675) ||
            (this._type == 676) ||
            (this._type == 677)
        ) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube3() {
        if (
            (this._type == 678) ||
            (this._type == 679) ||
            (this._type == 680) ||
            (this._type == 681) ||
            (this._type == 682) ||
            (this._type == 683)
        ) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube4() {
        if (
            (this._type == 684) ||
            (this._type == 685) ||
            (this._type == 686) ||
            (this._type == 687) ||
            (this._type == 688) ||
            (this._type == 689)
        ) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube5() {
        if (
            (this._type == 690) ||
            (this._type == 691) ||
            (this._type == 692) ||
            (this._type == 693) ||
            (this._type == 694) ||
            (this._type == 695)
        ) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube6() {
        if (
            (this._type == 696) ||
            (this._type == 697) ||
            (this._type == 698) ||
            (this._type == 699) ||
            (this._type == 700) ||
            (this._type == 701)
        ) {
            return true;
        }

        return false;
    }

    public bool IsFoamCubeFix() {
        // Twelve consecutive codes, kept apart from both the coloured and the normal foam ranges.
        if (
            (this._type == 702) ||
            (this._type == 703) ||
            (this._type == 704) ||
            (this._type == 705) ||
            (this._type == 706) ||
            (this._type == 707) ||
            (this._type == 708) ||
            (this._type == 709) ||
            (this._type == 710) ||
            (this._type == 711) ||
            (this._type == 712) ||
            (this._type == 713)
        ) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The single-code normal foam checks run from 780 (_normal_1) to 785 (_normal_6).
    /// </summary>
    public bool IsFoamCube_normal_1() {
        if (this._type == 780) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_normal_2() {
        if (this._type == 781) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_normal_3() {
        if (this._type == 782) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_normal_4() {
        if (this._type == 783) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_normal_5() {
        if (this._type == 784) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_normal_6() {
        if (this._type == 785) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Single-code checks named _g_k test code 666+6(g-1)+(k-1). Example: _1_1 tests 666, and _2_1
    /// below tests 672.
    /// </summary>
    public bool IsFoamCube_1_1() {
        if (this._type == 666) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_1_2() {
        if (this._type == 667) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_1_3() {
        if (this._type == 668) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_1_4() {
        if (this._type == 669) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_1_5() {
        if (this._type == 670) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_1_6() {
        if (this._type == 671) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Group 2 covers 672 to 677, and _2_k tests 671+k.
    /// </summary>
    public bool IsFoamCube_2_1() {
        if (this._type == 672) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_2_2() {
        if (this._type == 673) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_2_3() {
        if (this._type == 674) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_2_4() {
        if (this._type == 675) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_2_5() {
        if (this._type == 676) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_2_6() {
        if (this._type == 677) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Group 3 covers 678 to 683; _3_3 tests 680, the code used in the examples above.
    /// </summary>
    public bool IsFoamCube_3_1() {
        if (this._type == 678) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_3_2() {
        if (this._type == 679) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_3_3() {
        if (this._type == 680) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_3_4() {
        if (this._type == 681) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_3_5() {
        if (this._type == 682) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_3_6() {
        if (this._type == 683) {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Group 4 covers 684 to 689, and _4_k tests 683+k.
    /// </summary>
    public bool IsFoamCube_4_1() {
        if (this._type == 684) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_4_2() {
        if (this._type == 685) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_4_3() {
        if (this._type == 686) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_4_4() {
        if (this._type == 687) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_4_5() {
        if (this._type == 688) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_4_6() {
        if (this._type == 689) {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Group 5 covers 690 to 695, and _5_k tests 689+k.
    /// </summary>
    public bool IsFoamCube_5_1() {
        if (this._type == 690) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_5_2() {
        if (this._type == 691) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_5_3() {
        if (this._type == 692) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_5_4() {
        if (this._type == 693) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_5_5() {
        if (this._type == 694) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_5_6() {
        if (this._type == 695) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Group 6 covers 696 to 701, the last coloured foam codes before the fixed range.
    /// </summary>
    public bool IsFoamCube_6_1() {
        if (this._type == 696) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_6_2() {
        if (this._type == 697) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_6_3() {
        if (this._type == 698) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_6_4() {
        if (this._type == 699) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_6_5() {
        if (this._type == 700) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_6_6() {
        if (this._type == 701) {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Fixed foam checks _Fix_n test code 701+n, starting at 702, the first code in IsFoamCubeFix.
    /// </summary>
    public bool IsFoamCube_Fix_1() {
        if (this._type == 702) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_Fix_2() {
        if (this._type == 703) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_Fix_3() {
        if (this._type == 704) {
            return true;
        }

        return false;
    }

    public bool IsFoamCube_Fix_4() {
        if (this._type == 705) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Code 706 is the fifth code of the fixed foam range 702 to 713.
    /// </summary>
    public bool IsFoamCube_Fix_5() {
        if (this._type == 706) {
            return true;
        }

        return false;
    }
}
