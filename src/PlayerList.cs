/*
 * Keeps an on-screen ranking of cars by distance. AddCarToList appends a car, gives the item at
 * the same index its 1-based position, and shows the box once two or more cars exist. Each frame,
 * Update re-sorts the cars by GetDistance, largest first, and hands each car to the item at its
 * rank. This means items must hold at least as many entries as cars.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PlayerList : MonoBehaviour
{

    public List<CarIE> cars = new List<CarIE>();
    public List<EliminationListItem> items = new List<EliminationListItem>();
    public GameObject box;
    /// <summary>
    /// Index of the newest car. RemoveLastCat eliminates that item and then moves this index back
    /// by one.
    /// </summary>
    private int activeCar;

    void OnEnable()
    {
        box.SetActive(cars.Count() > 1);
    }

    private void OnDisable()
    {
        box.SetActive(false);
    }

    public void AddCarToList(CarIE car)
    {
        cars.Add(car);
        items[cars.Count - 1].pos = cars.Count();
        box.SetActive(cars.Count() > 1);
        activeCar = cars.Count() - 1;
    }

    public void ClearList()
    {
        cars.Clear();
        items.Clear();
    }

    public void RemoveLastCat()
    {
        items[activeCar--].Elimination();
    }


    void Update()
    {
        if (cars.Count() == 0) return;

        cars = cars.OrderByDescending(x => x.GetDistance()).ToList();
        int i = 0;
        foreach (var car in cars)
        {
            items[i].UpdateItem(car);
            i = i + 1;
        }

    }
}
