/*
 * Loads level 5 through a CoreConfigurator, activates the net power-up, sends one input at cell
 * (2, 4), then repeats the match-and-fill cycle and logs the field as text between steps. The
 * configurator supplies the logic and loop that the other methods read, so Start must set them
 * before any field dump.
 */
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game;
using m3core.v3.impl;
using m3core.v3.type;
using System;
using System.Collections.Generic;
using m3core.v3.service;
using UnityEngine;
using UnityEngine.UI;

namespace m3core.v3.test {
public class TestServiceIntellij : MonoBehaviour {

    public CoreConfigurator configurator;
    public CoreLogic logic;
    public CoreLoop loop;
    public ServiceIntellij sIntellij;

    private void Start() {
        configurator = new CoreConfigurator();
        configurator.loadPointerToConfig("GameData/configPath");
        logic = configurator.core;
        loop = configurator.loop;

        configurator.loadLevel(5);
        loop.restartGameLevel(true);

        //debug
        loop.activatePowerUp(TypePower.POWER_UP_NET);

        debugField();
        Debug.Log(loop.input(new PVector2(2, 4)));
        List<IPackage> list = loop.activateMatches();
        debugField();

        // Calls fillGameField and then activateMatches, over and over, until activateMatches
        // returns null; the loop has no other exit.
        while (list != null) {
            loop.fillGameField();
            list = loop.activateMatches();
        }
        debugField();

    }

    private void debugField() {
        IField field = logic.field;
        // Rows run over size.i and columns over size.j, so a 2-by-3 field prints the header and
        // then two lines of three cells each, with "[ ]" for a box that has no element.
        String str = "Field [" + field.size.i + ", " + field.size.j + "] \n";
        for (int i = 0; i < field.size.i; i++) {
            for (int j = 0; j < field.size.j; j++) {
                IElement element = field.boxes[i, j].element;
                if (element != null) {
                    str += "[" + element.color + "] ";
                }
                else {
                    str += "[ ] ";
                }
            }
            str += "\n";
        }
        Debug.Log(str);
    }

    private void debugFieldSubstrate() {
        IField field = logic.field;
        String str = "Field [" + field.size.i + ", " + field.size.j + "] \n";
        for (int i = 0; i < field.size.i; i++) {
            for (int j = 0; j < field.size.j; j++) {
                ISubstrate substrate = field.boxes[i, j].substrate;
                if (substrate != null) {
                    str += "[" + substrate.numberLayer + "] ";
                }
                else {
                    // A box with no substrate prints as layer 0.
                    str += "[" + 0 + "] ";
                }
            }
            str += "\n";
        }
        Debug.Log(str);
    }

    private void OnGUI() {

    }
}
}
