/*
 * Builds an edited copy of level 5, turns five cells into an L of colour 7 TROGGLEHUMPERS
 * elements, swaps two of them, and then runs the match-and-fill cycle while logging the field
 * after each step. Start edits the loaded LevelConfig before the configurator gets it, and edits
 * the live field after the restart. chainReaction drives the loop, and debugField prints
 * logic.field as text.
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
public class TestServiceIntellijColors : MonoBehaviour {

    public CoreConfigurator configurator;
    public CoreLogic logic;
    public CoreLoop loop;
    

    private void Start() {
        configurator = new CoreConfigurator();
        configurator.loadPointerToConfig("GameData/configPath");

        // The palette and balancing edits below change this loaded object before loadLevelConfig
        // receives it, so the configurator gets the edited values.
        LevelConfig _levelConfig = LoaderLevelDataFromResource.LoadLevel(5, 1);
        _levelConfig.paletteConfig.activeColors[6] = true;
        _levelConfig.seedConfig.balancing[0].colourBalance[0] = 8;
        _levelConfig.seedConfig.balancing[1].colourBalance[0] = 8;
        _levelConfig.seedConfig.balancing[0].colourBalance[1] = 8;
        _levelConfig.seedConfig.balancing[1].colourBalance[1] = 8;
        _levelConfig.seedConfig.balancing[0].colourBalance[2] = 8;
        _levelConfig.seedConfig.balancing[1].colourBalance[2] = 8;
        _levelConfig.seedConfig.balancing[0].colourBalance[3] = 8;
        _levelConfig.seedConfig.balancing[1].colourBalance[3] = 8;
        _levelConfig.seedConfig.balancing[0].colourBalance[4] = 8;
        _levelConfig.seedConfig.balancing[1].colourBalance[4] = 8;
        _levelConfig.seedConfig.balancing[0].colourBalance[5] = 8;
        _levelConfig.seedConfig.balancing[1].colourBalance[5] = 8;
        // Balancing entries 0 and 1 get 8 for indices 0 to 5 but 1 for index 6, the index turned
        // on in activeColors above.
        _levelConfig.seedConfig.balancing[0].colourBalance[6] = 1;
        _levelConfig.seedConfig.balancing[1].colourBalance[6] = 1;
        logic = configurator.core;
        loop = configurator.loop;

        configurator.loadLevelConfig(_levelConfig, true);
        loop.restartGameLevel(true);

        //debug
        logic.field.boxes[0,2].element.color = 7;
        logic.field.boxes[0, 2].element.property.typeElement = TypeElement.TROGGLEHUMPERS;
        logic.field.boxes[1, 2].element.color = 7;
        logic.field.boxes[1, 2].element.property.typeElement = TypeElement.TROGGLEHUMPERS;
        logic.field.boxes[2, 2].element.color = 7;
        logic.field.boxes[2, 2].element.property.typeElement = TypeElement.TROGGLEHUMPERS;
        logic.field.boxes[2, 1].element.color = 7;
        logic.field.boxes[2, 1].element.property.typeElement = TypeElement.TROGGLEHUMPERS;
        logic.field.boxes[2, 0].element.color = 7;
        logic.field.boxes[2, 0].element.property.typeElement = TypeElement.TROGGLEHUMPERS;
        // The field logged here has five edited boxes in an L shape: column 2 for rows 0 to 2 and
        // row 2 for columns 0 to 2, meeting at (2, 2). Each edit needs an element already in its
        // box, or the access throws.
        debugField();
        // (2, 2) and (1, 2) are neighbours in column 2, and both lie inside the L set above.
        chainReaction(new PVector2(2, 2), new PVector2(1, 2));
    }

    /// <summary>
    /// Takes any number of positions through params and passes the array as is to loop.input.
    /// </summary>
    private void chainReaction(params PVector2[] pos) {
        Debug.Log("Test Step With Falling : action match 3");
        debugField();
        loop.input(pos);
        debugField();
        List<IPackage> list = loop.activateMatches();
        debugField();

        // Each pass logs the field before and after filling, then matches again; the loop ends
        // only when activateMatches returns null.
        while (list != null) {
            debugField();
            loop.fillGameField();
            debugField();
            list = loop.activateMatches();
        }
        debugField();
    }

    private void debugField() {
        IField field = logic.field;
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
}
}
