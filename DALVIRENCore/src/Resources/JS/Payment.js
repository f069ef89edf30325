// Payment page: hides the site's header and footer around the payment form.
(function () {
    ["navbar", "footer", "dft-utility-bar"].forEach(function (name) {
        Array.prototype.forEach.call(document.getElementsByClassName(name), function (e) { e.style.display = "none"; });
    });
})();
