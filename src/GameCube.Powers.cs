/*
 * Gives a board cube its special powers and the hint overlays that preview them. ChangeToPowerCube
 * turns an ordinary cube into a power cube: it sets one power flag, tells GameEngine through
 * NotifyCubeChangeToPowerCube, and adds or swaps display sprites. InvokePower later consumes the
 * set flags, asking the engine to fire each matching effect at _lastCOX/_lastCOY, while
 * DisablePower clears every flag without firing. The tip methods share _powerTipsType and either
 * fade a lazily created overlay sprite each frame or swap the background sprite name, depending on
 * the engine's PowerTipsFlashWhiteFlag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GameCube : MonoBehaviour
{
    /// <summary>
    /// Checks the power flags in a fixed order and fires every one that is set, so a cube holding
    /// several flags triggers them all in one call. Each fired flag is cleared inside its own
    /// block, so a second call does not fire it again.
    /// </summary>
    public void InvokePower()
    {
        // A butterfly that already targets this cube is told its target is gone before any power
        // on the cube fires.
        if (ButterflyTargeted && ButterflyScript != null)
        {
            ButterflyScript.NotifyTargetDestroyed();
        }

        if (_powerButterFly)
        {
            _powerButterFly = false;
            // Marks the cube as ButterflyTargeted, so a later InvokePower call first notifies
            // ButterflyScript when that script is set.
            ButterflyTargeted = true;
            GameEngine.GetInstance().InvokePowerGemEx(_lastCOX, _lastCOY, POWER_BUTTERFLY, this, -1);
        }

        if (_powerLight)
        {
            _powerLight = false;
            GameEngine.GetInstance().InvokePowerGemEx(_lastCOX, _lastCOY, POWER_LIGHT, this, -1);
        }

        if (_powerBomb)
        {
            _powerBomb = false;
            GameEngine.GetInstance().InvokePowerGemEx(_lastCOX, _lastCOY, POWER_BOMB, this, -1);

            // The star burst is placed at the cube's world position, shifted 0.1 toward negative
            // z.
            GameObject effect = (GameObject)GameObject.Instantiate(bombPowerStarBurstPrefab);
            effect.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
            effect.transform.localScale = new Vector3(1, 1, 1);

            // The splash is parented to the cube's parent rather than to the cube, so destroying
            // the cube does not destroy the splash with it.
            effect = (GameObject)GameObject.Instantiate(bombSplashPrefab);
            effect.transform.parent = transform.parent;
            effect.transform.localScale = new Vector3(1, 1, 1);
            effect.name = "powerTag";
            effect.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);

            BombPowerScript bombPowerScript = effect.GetComponent(typeof(BombPowerScript)) as BombPowerScript;
            // TargetMatrix is 3 here and 5 in the POWER_BOMB5 branch. That value is the only
            // difference between the two bomb effect setups.
            bombPowerScript.TargetMatrix = 3;
        }

        if (_powerBomb5)
        {
            // The random bomb bullet starts from the grid coordinates _xCo/_yCo and the world
            // position, while the engine call below uses _lastCOX/_lastCOY.
            GameEngine.GetInstance().BirthABomb5BulletRandom(_xCo, _yCo, transform.position);

            _powerBomb5 = false;
            GameEngine.GetInstance().InvokePowerGemEx(_lastCOX, _lastCOY, POWER_BOMB5, this, -1);
            Debug.Log("++++++++++++++++++++++++++++++++++");

            GameObject effect = (GameObject)GameObject.Instantiate(bombPowerStarBurstPrefab);
            effect.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.1f);
            effect.transform.localScale = new Vector3(1, 1, 1);

            effect = (GameObject)GameObject.Instantiate(bombSplashPrefab);
            effect.transform.parent = transform.parent;
            effect.transform.localScale = new Vector3(1, 1, 1);
            effect.name = "powerTag";
            effect.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);

            BombPowerScript bombPowerScript = effect.GetComponent(typeof(BombPowerScript)) as BombPowerScript;
            bombPowerScript.TargetMatrix = 5;
        }

        if (_powerDestroyColum)
        {
            _powerDestroyColum = false;
            GameEngine.GetInstance().InvokePowerGemEx(_lastCOX, _lastCOY, POWER_DESTROY_COLUM, this, -1);
        }

        if (_powerDestroyCross)
        {
            _powerDestroyCross = false;
            GameEngine.GetInstance().InvokePowerGemEx(_lastCOX, _lastCOY, POWER_DESTROY_CROSS, this, -1);
        }

        if (_powerDestroyRow)
        {
            _powerDestroyRow = false;
            GameEngine.GetInstance().InvokePowerGemEx(_lastCOX, _lastCOY, POWER_DESTROY_ROW, this, -1);
        }

        if (_powerDestroyThisType)
        {
            // As with bomb5, a bullet is spawned from _xCo/_yCo before the flag is cleared and the
            // power is fired.
            GameEngine.GetInstance().BirthASuperBlockBulletRandom(_xCo, _yCo, transform.position);

            _powerDestroyThisType = false;
            GameEngine.GetInstance().InvokePowerGemEx(_lastCOX, _lastCOY, POWER_DESTROY_THIS_TYPE, this, -1);
        }

        if (_powerDestroyAll)
        {
            _powerDestroyAll = false;
            GameEngine.GetInstance().InvokePowerGemEx(_lastCOX, _lastCOY, POWER_DESTROY_ALL, this, -1);
        }
    }

    /// <summary>
    /// Returns the destroy-this-type flag, which ChangeToPowerCube sets for types 5 and 15.
    /// </summary>
    public bool IsPowerSuperBomb()
    {
        return _powerDestroyThisType;
    }

    public bool IsPowerButterFly()
    {
        return _powerButterFly;
    }

    public bool IsPowerLighting()
    {
        return _powerLight;
    }

    // will be powercube at next exchange
    public bool PowerToBeFlag
    {
        // ChangeToPowerCube clears this flag only in its butterfly branch (types 7 and 8).
        get
        {
            return _powerToBeFlag;
        }
        set
        {
            _powerToBeFlag = value;
        }
    }

    // it'll be this type at exchange, 1-bomb3, 2-row, 3-colum
    public int PowerToBeType
    {
        get
        {
            return _powerToBeType;
        }
        set
        {
            _powerToBeType = value;
        }
    }

    // power's bullet num, different type one different bullets!
    public int PowerToBeBulletNum
    {
        get
        {
            return _powerToBeBulletNum;
        }
        set
        {
            _powerToBeBulletNum = value;
        }
    }

    /// <summary>
    /// Clears _powerFlag and all power flags without invoking anything, so a later InvokePower does
    /// nothing. Display children such as powerSPriTe or cubeLight, and the background sprite, are
    /// left as they are.
    /// </summary>
    public void DisablePower()
    {
        _powerFlag = false;
        _powerLight = false;
        _powerButterFly = false;
        _powerBomb = false;
        _powerBomb5 = false;
        _powerDestroyCross = false;
        _powerDestroyThisType = false;
        _powerDestroyRow = false;
        _powerDestroyColum = false;
        _powerDestroyAll = false;
    }

    /// <summary>
    /// Converts the cube at once, then destroys it through DestroyMeBySuperPower(true) after
    /// delayTime seconds. The coroutine starts even when ChangeToPowerCube returns early, and it
    /// runs on this MonoBehaviour, so it stops if the object is disabled or destroyed before the
    /// delay ends.
    /// </summary>
    public void ChangeToPowerCubeDelayInvoke(int type, float delayTime)
    {
        ChangeToPowerCube(type);
        StartCoroutine(ChangeToPowerCubeDelayInvokeCo(delayTime));
    }

    IEnumerator ChangeToPowerCubeDelayInvokeCo(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        DestroyMeBySuperPower(true);
    }

    /// <summary>
    /// Type codes map to powers as follows: 7/8 butterfly, 1/13 bomb, 6/14 bomb5, 2/11 row, 3/12
    /// column, 5/15 destroy-this-type and 9 destroy-all. Type 4, or any other code, sets no power,
    /// but the shared steps before and after the switch still run.
    /// </summary>
    public void ChangeToPowerCube(int type)
    {
        // change to power cube if it is not chained or supper or survival block
        if (IsChained() || IsMusked() || _type > 7)
        {
            // Such cubes are destroyed through DestroyMeByPower(false) instead of being converted,
            // and nothing after this point runs for them.
            DestroyMeByPower(false);
            return;
        }

        // trapped, keep self in else can't be destroy
        if (Trapped) return;

        // aniaml
        if (IsEggCube()) return;

        // A cube converted while marked for destruction loses that mark.
        if (_pendingDestroy)
        {
            _pendingDestroy = false;
        }

        // Except for type 9, a cube that already holds the bomb, bomb5, row, column or this-type
        // power keeps it, and the call returns before InvokeCubeAttack. Butterfly and light flags
        // do not block conversion. Type 9 can add destroy-all on top of an existing power.
        if (type != 9)
        {
            if (_powerBomb || _powerBomb5 || _powerDestroyRow || _powerDestroyColum || _powerDestroyThisType)
                return;
        }

        InvokeCubeAttack();

        // The Background child is looked up lazily. The cases below and HidePowerTips use
        // _cubeBackgroundSprite, and HidePowerTips does not do this lookup itself.
        if (_cubeBackgroundSprite == null)
        {
            _cubeBackgroundSprite = transform.Find("Background").GetComponent(typeof(UISprite)) as UISprite;
        }

        switch (type)
        {
            // Any previous light sprite and lighting effect are destroyed first, so repeated
            // conversions do not stack them. The sprite name comes from _type: _type 3 gives
            // "Cube3Light".
            case 7:
            case 8:
                _powerButterFly = true;
                GameEngine.GetInstance().NotifyCubeChangeToPowerCube(_xCo, _yCo, this, _xCo, _yCo, true);
                _powerFlag = true;
                MatchRowFlag = false;
                MatchColumFlag = false;
                PowerToBeFlag = false;

                if (_powerLightingEffect != null)
                    Destroy(_powerLightingEffect.gameObject);
                if (_powerCubeLight != null)
                    Destroy(_powerCubeLight.gameObject);

                // The cube light is built from kingRowPowerDisplayPrefab, the same prefab the row
                // and column branches use.
                GameObject cubeLight = (GameObject)GameObject.Instantiate(kingRowPowerDisplayPrefab);
                cubeLight.name = "cubeLight";
                _powerCubeLight = cubeLight.GetComponent(typeof(UISprite)) as UISprite;
                _powerCubeLight.spriteName = "Cube" + _type + "Light";
                _powerCubeLight.transform.parent = transform;
                _powerCubeLight.transform.localPosition = new Vector3(0, 0, 0);
                _powerCubeLight.MakePixelPerfect();
                _powerCubeLight.depth = 16;

                _powerLightingEffect = (GameObject)GameObject.Instantiate(lightingEffectPrefab);
                _powerLightingEffect.name = "rowArrow1";
                _powerLightingEffect.transform.parent = transform;
                _powerLightingEffect.transform.localPosition = new Vector3(0, 0, -20);
                _powerLightingEffect.transform.localScale = new Vector3(1, 1, 1);
                break;
            case 1:
            case 13:
                _powerBomb = true;
                GameEngine.GetInstance().NotifyCubeChangeToPowerCube(_xCo, _yCo, this, _xCo, _yCo, true);
                _powerFlag = true;

                // remove before
                if (transform.Find("powerSPriTe") != null)
                    Destroy(transform.Find("powerSPriTe").gameObject);

                GameObject powerDisplay = (GameObject)GameObject.Instantiate(kingPowerDisplayPrefab);
                powerDisplay.name = "powerSPriTe";
                powerDisplay.transform.parent = transform;
                powerDisplay.transform.localPosition = new Vector3(0, 0, 0);
                // The display is scaled to the engine's tile size, and the background is forced to
                // 45×45 in this branch and in the row and column branches.
                powerDisplay.transform.localScale = new Vector3(GameEngine.GetInstance().tileWidth, GameEngine.GetInstance().tileHeight, 1);

                _cubeBackgroundSprite.transform.localScale = new Vector3(45, 45, 1);
                break;
            case 6:
            case 14:
                // Bomb5 only sets its flag and notifies the engine. It adds no display child and
                // leaves the background unchanged.
                _powerBomb5 = true;
                GameEngine.GetInstance().NotifyCubeChangeToPowerCube(_xCo, _yCo, this, _xCo, _yCo, true);
                _powerFlag = true;
                break;
            case 2:
            case 11:
                _powerDestroyRow = true;
                GameEngine.GetInstance().NotifyCubeChangeToPowerCube(_xCo, _yCo, this, _xCo, _yCo, true);
                _powerFlag = true;

                // remove before
                if (transform.Find("powerSPriTe") != null)
                    Destroy(transform.Find("powerSPriTe").gameObject);

                GameObject powerDisplayRow = (GameObject)GameObject.Instantiate(kingRowPowerDisplayPrefab);
                powerDisplayRow.name = "powerSPriTe";
                powerDisplayRow.transform.parent = transform;
                powerDisplayRow.transform.localPosition = new Vector3(0, 0, 0);
                powerDisplayRow.transform.localScale = new Vector3(GameEngine.GetInstance().tileWidth, GameEngine.GetInstance().tileHeight, 1);
                // Row and column use the same prefab. Only the row version is rotated 90 degrees
                // about z.
                powerDisplayRow.transform.Rotate(new Vector3(0, 0, 1), 90.0f);

                _cubeBackgroundSprite.transform.localScale = new Vector3(45, 45, 1);
                break;
            case 3:
            case 12:
                _powerDestroyColum = true;
                GameEngine.GetInstance().NotifyCubeChangeToPowerCube(_xCo, _yCo, this, _xCo, _yCo, true);
                _powerFlag = true;

                // remove before
                if (transform.Find("powerSPriTe") != null)
                    Destroy(transform.Find("powerSPriTe").gameObject);

                GameObject powerDisplayColum = (GameObject)GameObject.Instantiate(kingRowPowerDisplayPrefab);
                powerDisplayColum.name = "powerSPriTe";
                powerDisplayColum.transform.parent = transform;
                powerDisplayColum.transform.localPosition = new Vector3(0, 0, 0);
                powerDisplayColum.transform.localScale = new Vector3(GameEngine.GetInstance().tileWidth, GameEngine.GetInstance().tileHeight, 1);

                _cubeBackgroundSprite.transform.localScale = new Vector3(45, 45, 1);
                break;
            // Type 4 changes no flags here, yet InvokeCubeAttack has already run and the steps
            // after the switch still run.
            case 4:
                break;
            case 5:
            case 15:
                _powerDestroyThisType = true;
                GameEngine.GetInstance().NotifyCubeChangeToPowerCube(_xCo, _yCo, this, _xCo, _yCo, true);
                _powerFlag = true;

                // Only on stage 5 is the super block's position also reported to the engine.
                if (UserManager.GetInstance().Stage == 5)
                {
                    GameEngine.GetInstance().NotifySuperPowerBlockPos(_xCo, _yCo);
                }
                _cubeBackgroundSprite.spriteName = "FruitSuper";
                break;
            case 9:
                _powerDestroyAll = true;
                // Destroy-all is the only branch that passes false as the last argument to
                // NotifyCubeChangeToPowerCube.
                GameEngine.GetInstance().NotifyCubeChangeToPowerCube(_xCo, _yCo, this, _xCo, _yCo, false);
                _cubeBackgroundSprite.spriteName = "FruitSuper";
                _powerFlag = true;
                break;
        }

        // These final steps run for every type that got past the early returns, including
        // unmatched codes. SetCubeType re-applies the current _type.
        PowerFruitsLiveOneStepFlag = false;

        SetCubeType(_type, false);

    }

    public bool PowerTipsFlag
    {
        get
        {
            return _powerTipsFlag;
        }

        set
        {
            _powerTipsFlag = value;
        }
    }

    public GameCube PowerTipsTargetCube
    {
        set
        {
            _powerTipsTargetCube = value;
        }
        get
        {
            return _powerTipsTargetCube;
        }
    }

    public int PowerTipsTargetBlockNum
    {
        set
        {
            _powerTipsTargetBlockNum = value;
        }
        get
        {
            return _powerTipsTargetBlockNum;
        }
    }

    public int PowerTipsType
    {
        get
        {
            return _powerTipsType;
        }
    }

    /// <summary>
    /// Resets the tip type first. Power cubes and cubes with _type above 6 keep their sprite. In
    /// alpha mode the plain fruit sprite is restored: _type 2 with _cubeRandomIndex 4 gives
    /// "Fruit2-4". In white-flash mode the overlay fades out later in UpdatePowerTips, because the
    /// type is now 0.
    /// </summary>
    public void HidePowerTips()
    {
        _powerTipsType = 0;
        if ((IsPowerCube()) || (_type > 6))
            return;

        // white flash method, else use alpha
        if (!GameEngine.GetInstance().PowerTipsFlashWhiteFlag)
        {
            _cubeBackgroundSprite.spriteName = "Fruit" + _type + "-" + _cubeRandomIndex;
        }

    }

    /// <summary>
    /// Immediate variant of HidePowerTips. It skips the power-cube and _type check, and in
    /// white-flash mode it sets the overlay alpha to 0 at once instead of letting it fade.
    /// </summary>
    public void HidePowerTipsIm()
    {
        _powerTipsType = 0;

        // white flash method, else use alpha
        if (GameEngine.GetInstance().PowerTipsFlashWhiteFlag)
        {
            if(_powerTipsSprite != null)
            {
                _powerTipsSprite.alpha = 0;
            }
        }
        else
        {
            _cubeBackgroundSprite.spriteName = "Fruit" + _type + "-" + _cubeRandomIndex;
        }
    }

    public void ShowPowerTips(int powerType)
    {
        _powerTipsType = powerType;

        // white flash method, else use alpha
        if (GameEngine.GetInstance().PowerTipsFlashWhiteFlag)
        {
            // The overlay sprite is created only once, from FruitChainPrefab, and reused by later
            // calls.
            if (_powerTipsSprite == null)
            {
                GameObject colorSprite = (GameObject)GameObject.Instantiate(FruitChainPrefab);
                colorSprite.transform.parent = transform;
                _powerTipsSprite = colorSprite.GetComponent(typeof(UISprite)) as UISprite;
                _powerTipsSprite.depth = 16;
                _powerTipsSprite.transform.localScale = new Vector3(POWER_TIPES_SPRITE_SIZE, POWER_TIPES_SPRITE_SIZE, 1);
            }

            // Power types not listed here, such as butterfly, keep whatever sprite name the
            // overlay had before.
            switch (_powerTipsType)
            {
                case POWER_BOMB:
                    _powerTipsSprite.spriteName = "CubePowerTips_Bomb3";
                    break;
                case POWER_BOMB5:
                    _powerTipsSprite.spriteName = "CubePowerTips_Bomb5";
                    break;
                case POWER_DESTROY_COLUM:
                    _powerTipsSprite.spriteName = "CubePowerTips_RocketColum";
                    break;
                case POWER_DESTROY_ROW:
                    _powerTipsSprite.spriteName = "CubePowerTips_RocketRow";

                    break;
                case POWER_DESTROY_THIS_TYPE:
                    _powerTipsSprite.spriteName = "CubePowerTips_SuperBlock";
                    break;

            }

            _powerTipsAlphaIncreaseFlag = true;
            // The x offset depends on _cubeRandomIndex: index 3 gives 0, and index 5 gives 2 ×
            // POWER_TIPS_SPRITE_POS_X_GAP.
            _powerTipsSprite.transform.localPosition = new Vector3(POWER_TIPS_SPRITE_POS_X_GAP * (_cubeRandomIndex - 3), POWER_TIPS_SPRITE_POS_Y, 0);
        }
        else
        {
            // Alpha mode builds a variant of the background name. _type 1, index 2 and POWER_BOMB5
            // give "Fruit1-2-Bomb5". Row and column share the "-Rocket" suffix.
            switch (_powerTipsType)
            {
                case POWER_BOMB:
                    _cubeBackgroundSprite.spriteName = "Fruit" + _type + "-" + _cubeRandomIndex + "-Bomb3";
                    break;
                case POWER_BOMB5:
                    _cubeBackgroundSprite.spriteName = "Fruit" + _type + "-" + _cubeRandomIndex + "-Bomb5";
                    break;
                case POWER_DESTROY_COLUM:
                    _cubeBackgroundSprite.spriteName = "Fruit" + _type + "-" + _cubeRandomIndex + "-Rocket";
                    break;
                case POWER_DESTROY_ROW:
                    _cubeBackgroundSprite.spriteName = "Fruit" + _type + "-" + _cubeRandomIndex + "-Rocket";
                    break;
                case POWER_DESTROY_THIS_TYPE:
                    _cubeBackgroundSprite.spriteName = "Fruit" + _type + "-" + _cubeRandomIndex + "-SuperBlock";
                    break;
            }
        }
    }


    /// <summary>
    /// Called each frame and active only in white-flash mode. With no tip showing, alpha falls by
    /// POWER_TIPS_HIDE_ALPHA_SPEED per second.
    /// </summary>
    public void UpdatePowerTips()
    {
        // white flash method, else use alpha
        if (GameEngine.GetInstance().PowerTipsFlashWhiteFlag)
        {
            if(_powerTipsSprite == null)
            {
                return;
            }
            if (_powerTipsType <= 0)
            {
                _powerTipsSprite.alpha -= POWER_TIPS_HIDE_ALPHA_SPEED * Time.deltaTime;
                return;
            }

            float alphaSpeed = 0.011f;

            // Alpha pulses in a triangle driven by the engine's shared PowerTipsFrameIndex, so all
            // cubes pulse together. It peaks at POWER_TIPS_SHOW_ALPHA_MAX in the middle of the
            // cycle and drops 0.011 per frame step away from it: 10 steps away gives the maximum
            // minus 0.11.
            _powerTipsSprite.alpha = POWER_TIPS_SHOW_ALPHA_MAX - Mathf.Abs(GameEngine.GetInstance().PowerTipsFrameIndex - POWER_TIPS_FRAME_COUNT / 2) * alphaSpeed;
        }
    }

}
